using System;
using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldUInt16 : Field<UInt16>
    {

        /// <summary>
        /// Initializes a new instance of the FieldUInt16 class.  Value is set to the indicated value.
        /// </summary>
        public FieldUInt16(UInt16 value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldUInt16 class with an underlying value of zero.
        /// </summary>
        public FieldUInt16()
            : this((UInt16)0)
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
            UInt16 uint16Value = 0;

            // Negative or over-65535 text fails and leaves Value unchanged.
            if (UInt16.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out uint16Value))
            {
                Value = uint16Value;
                result = true;
            }

            return (result);
        }
        #endregion
    }
}
