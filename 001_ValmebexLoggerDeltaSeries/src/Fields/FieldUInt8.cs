using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Unsigned byte field, valid from 0 to 255.
    /// </summary>
    public class FieldUInt8 : Field<byte>
    {

        /// <summary>
        /// Initializes a new instance of the FieldUInt8 class.  Value is set to the indicated value.
        /// </summary>
        public FieldUInt8(byte value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldUInt8 class with an underlying value of zero.
        /// </summary>
        public FieldUInt8()
            : this((byte)  0)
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
            byte uint8Value = 0;

            // Text outside 0..255, such as "256" or "-1", fails and leaves Value unchanged.
            if (byte.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out uint8Value))
            {
                Value = uint8Value;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
