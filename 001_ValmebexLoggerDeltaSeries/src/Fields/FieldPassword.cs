/*
 * Stores a string as FieldString does, but writes null as empty text and an empty string as the
 * escape label followed by 0, and parses empty input back to null.
 */
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldPassword : FieldString
    {
        public FieldPassword(string value)
            : base()
        {
            Value = value;
            AcceptChanges();
        }

        public FieldPassword(string value, FieldValidationCallback validationCallback)
            : base(value, validationCallback)
        {
            // The base constructor has already stored and accepted value, so this repeated
            // assignment finds no difference and raises nothing.
            Value = value;
            AcceptChanges();
        }

        public FieldPassword()
            : this(null)
        {
        }

        public bool IsEmpty { get; set; }

        #region Overloaded Methods

        protected override bool OnHasChanges()
        {
            // Value is typed string here, so this is string equality; null and empty count as
            // different.
            return (this.Value != this.OriginalValue);
        }

        protected override string OnToString()
        {
            string result = "";
            if (this.Value == null)
            {
                result = string.Empty;
            }
            else if (this.Value == string.Empty)
            {
                result = EscapeSequence.EscapeSequenceLabel + "0";
            }
            else
            {
                result = EscapeSequence.AddEscapedCharacters(this.Value);
            }
            return (result);
        }

        protected override bool OnParse(string strField)
        {
            if (strField.Length > 0)
            {
                // Non-empty input is unescaped and has NUL characters trimmed from both ends;
                // parsing never returns false.
                Value = EscapeSequence.RemoveEscapedCharacters(strField).Trim('\0');
            }
            else
            {
                Value = null;
            }
            return (true);
        }
        #endregion
    }
}
