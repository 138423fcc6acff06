/*
 * Holds a tri-state flag written as 0 for false, 1 for true and 2 for undefined (null). The
 * constructor accepts its start value, so a new flag reports no changes.
 */
using System;
using System.Collections.Generic;
using DalleRex.CommonLib;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Represents a Flag Value.  May be true, false, or undefined (any value)
    /// </summary>
    public class FieldFlag : Field<bool?>
    {
        public FieldFlag(bool value)
        {
            this.Value = value;
            this.AcceptChanges();
        }

        public FieldFlag()
            : this(false)
        {
        }

        #region Overloaded Methods

        protected override bool OnHasChanges()
        {
            // Checks both the value and whether one exists, because null and false both default to
            // false and would otherwise compare equal.
            return (Value.GetValueOrDefault() != OriginalValue.GetValueOrDefault() ||
                (Value.HasValue != OriginalValue.HasValue));
        }

        protected override string OnToString()
        {
            return (Value.HasValue ? Convert.ToInt32(Value).ToString() : "2");
        }

        protected override bool OnParse(string strField)
        {
            bool result = false;
            int intValue = int.MinValue;

            if (int.TryParse(strField, NumberStyles.Integer, LoggerCulture.Instance.NumberFormat, out intValue))
            {
                // An integer other than 0, 1 or 2, such as 5, leaves Value as it was, yet the
                // parse still returns true.
                switch (intValue)
                {
                    case 0:
                        Value = false;
                        break;
                    case 1:
                        Value = true;
                        break;
                    case 2:
                        Value = null;
                        break;
                }
                result = true;
            }

            return (result);
        }
        #endregion

    }
}
