using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldLong : Field<long>
    {
        /// <summary>
        /// Initializes a new instance of the FieldLong class.  Value is set to the indicated value.
        /// </summary>
        public FieldLong(long value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldLong class with an underlying value of long.MinValue.
        /// </summary>
        public FieldLong()
            : this(long.MinValue)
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
            long int64Value = long.MinValue;

            // The Integer style allows surrounding white space and a leading sign. Text outside
            // the long range fails and leaves Value unchanged.
            if (long.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out int64Value))
            {
                Value = int64Value;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
