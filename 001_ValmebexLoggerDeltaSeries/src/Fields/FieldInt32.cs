using System;
using System.Xml.Schema;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldInt32 : Field<Int32>
    {

        /// <summary>
        /// Initializes a new instance of the FieldInt32 class.  Value is set to the indicated value.
        /// </summary>
        public FieldInt32(Int32 value)
        {
            // Constructors set the value and then accept it, so a new field starts unchanged.
            Value = value;
            AcceptChanges();
        }

        /// <summary>
        /// Initializes a new instance of the FieldInt32 class with an underlying value of zero.
        /// </summary>
        public FieldInt32()
            : this(0)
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
            Int32 int32Value = Int32.MinValue;

            // The Integer style allows surrounding white space and a leading sign. Text outside
            // the Int32 range fails and leaves Value unchanged.
            if (Int32.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out int32Value))
            {
                Value = int32Value;
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
