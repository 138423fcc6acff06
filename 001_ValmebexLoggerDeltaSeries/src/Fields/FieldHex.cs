using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Integer written to and read from the device as hexadecimal text.
    /// </summary>
    public class FieldHex : Field<int>
    {

        /// <summary>
        /// Initializes a new instance of the FieldHex class.  Value is set to the indicated value.
        /// </summary>
        public FieldHex(int value)
        {
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldHex class with an underlying value of zero.
        /// </summary>
        public FieldHex()
        {
        }

        #region Overloaded Methods

        protected override bool OnHasChanges()
        {
            return (Value != OriginalValue);
        }

        protected override string OnToString()
        {
            // Uppercase with no prefix or padding. For example, 255 becomes "FF" and -1 becomes
            // "FFFFFFFF".
            return (string.Format("{0:X}", Value));
        }

        protected override bool OnParse(string strField)
        {
            bool result = false;
            int intValue = int.MinValue;

            // HexNumber accepts no "0x" prefix and no sign. "FFFFFFFF" parses to -1.
            if (int.TryParse(strField, NumberStyles.HexNumber, LoggerCulture.Instance.NumberFormat, out intValue))
            {
                Value = intValue;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
