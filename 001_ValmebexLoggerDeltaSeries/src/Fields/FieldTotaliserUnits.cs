/*
 * Holds a totaliser unit looked up by its index, and writes it back as that index number.
 */
using System;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Additions;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldTotaliserUnits : Field<TotaliserUnits.TotaliserUnit>
    {
        #region Construction

        public FieldTotaliserUnits(int index)
        {
            // The field starts from the unit at the given index and accepts it as the original. A
            // lookup that returns null leaves Value null, which is written as an empty string.
            Value = TotaliserUnits.GetUnitFromIndex(index);
            AcceptChanges();
        }
        #endregion

        #region Overrides
        protected override string OnToString()
        {
            if (Value == null)
                return string.Empty;

            return Value.Index.ToString();
        }

        protected override bool OnParse(string strField)
        {
            int index = 0;
            // Non-numeric text, or an index with no unit, returns false and keeps the current
            // unit.
            if (int.TryParse(strField, out index))
            {
                TotaliserUnits.TotaliserUnit unit = TotaliserUnits.GetUnitFromIndex(index);
                if (unit != null)
                {
                    Value = unit;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
