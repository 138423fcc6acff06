using System;
using System.Globalization;
using DalleRex.CommonLib;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Represents an Int16 field object.
    /// </summary>
    public class FieldInt16 : Field<Int16>
    {

        /// <summary>
        /// Initializes a new instance of the FieldInt16 class.  Value is set to the indicated value.
        /// </summary>
        public FieldInt16(Int16 value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldInt16 class with an underlying value of Int16.MinValue.
        /// </summary>
        public FieldInt16()
            : this(Int16.MinValue)
        {
        }

        #region Overloaded Methods

        protected override bool OnHasChanges()
        {
            return (Value != OriginalValue);
        }

        protected override string OnToString()
        {
            return (Value.ToString());
        }

        protected override bool OnParse(string strField)
        {
            bool result = false;
            Int16 int16Value = Int16.MinValue;

            // The Integer style allows surrounding white space and a leading sign. Values outside
            // -32768..32767, such as "40000", fail and leave Value unchanged.
            if (Int16.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out int16Value))
            {
                Value = int16Value;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
