using System;
using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldUInt32 : Field<UInt32>
    {

        /// <summary>
        /// Initializes a new instance of the FieldUInt32 class.  Value is set to the indicated value.
        /// </summary>
        public FieldUInt32(uint value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldUInt32 class with an underlying value of zero.
        /// </summary>
        public FieldUInt32()
            : this(0)
        {
        }

        #region Properties

        /// <summary>
        /// Reads through Field&lt;UInt32&gt;.OriginalValue, so an unset original reads as 0.
        /// </summary>
        public new UInt32 OriginalValue
        {
            get
            {
                return (base.OriginalValue);
            }
        }
        #endregion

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
            UInt32 uint32Value = 0;

            // Negative text, or text above 4294967295, fails and leaves Value unchanged.
            if (UInt32.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out uint32Value))
            {
                Value = uint32Value;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
