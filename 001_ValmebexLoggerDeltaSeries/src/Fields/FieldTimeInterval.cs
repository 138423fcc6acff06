using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// TimeInterval enum written as its underlying integer.
    /// </summary>
    public class FieldTimeInterval : Field<TimeInterval>
    {

        /// <summary>
        /// Initializes a new instance of the FieldTimeInterval class.  Value is set to the indicated value.
        /// </summary>
        public FieldTimeInterval(TimeInterval value)
        {
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldTimeInterval class with the Field Value 
        /// set to TimeInterval.OFF
        /// </summary>
        public FieldTimeInterval()
            : this(TimeInterval.OFF)
        {
        }

        #region Overridden Methods

        protected override bool OnHasChanges()
        {
            return (Value != OriginalValue);
        }

        protected override string OnToString()
        {
            return ((int)Value).ToString();
        }

        protected override bool OnParse(string strField)
        {
            bool result = false;
            try
            {
                if (strField != String.Empty)
                {
                    // Enum.Parse accepts names (case-sensitive) or numbers, including numbers with
                    // no named member. Empty input, or any exception, returns false and leaves
                    // Value unchanged.
                    Value = (TimeInterval)Enum.Parse(typeof(TimeInterval), strField);
                    result = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("FieldTimeInterval Parse Error : " + e.Message);
            }
            return (result);
        }
        #endregion

    }
}
