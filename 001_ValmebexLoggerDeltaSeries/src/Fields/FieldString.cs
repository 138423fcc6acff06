using System;
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Free text written in escaped form.
    /// </summary>
    public class FieldString : Field<String>
    {

        /// <summary>
        /// Initializes a new instance of the FieldString class.  Value is set to the indicated value.
        /// </summary>
        public FieldString(String value)
            : base()
        {
            Value = value;
            AcceptChanges();
        }


        public FieldString(String value, FieldValidationCallback validationCallback)
            : base(validationCallback)
        {
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldString class with the Field Value set to null
        /// </summary>
        public FieldString()
            : this(null)
        {
        }

        #region Overriden Methods
        protected override bool OnHasChanges()
        {
            // Both sides are typed string, so == compares content.
            return (this.Value != this.OriginalValue);
        }

        protected override string OnToString()
        {
            String result = "";
            // Null and empty both write the escape label followed by "0". FieldPassword writes
            // null as nothing instead.
            if (String.IsNullOrEmpty(Value))
            {
                result = EscapeSequence.EscapeSequenceLabel + "0";
            }
            else
            {
                result = EscapeSequence.AddEscapedCharacters(Value);
            }
            return (result);
        }

        protected override bool OnParse(string strField)
        {
            // Unescapes, then strips NUL padding from both ends. Any text is accepted.
            Value = EscapeSequence.RemoveEscapedCharacters(strField).Trim('\0');
            return (true);
        }
        #endregion

    }
}
