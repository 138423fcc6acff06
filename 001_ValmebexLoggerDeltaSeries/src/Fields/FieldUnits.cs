/*
 * Presents the byte as a DataUnitsEnum for both the current and the original value. The
 * constructor that takes a unit sets it and accepts it, so the field starts with no changes.
 */
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldUnits : FieldUInt8
    {
        #region Construction

        public FieldUnits()
            : base()
        {
        }

        public FieldUnits(DataUnitsEnum value)
            : this()
        {
            Value = value;
            AcceptChanges();
        }

        #endregion

        #region Properties

        public new DataUnitsEnum Value
        {
            get { return (DataUnitsEnum)base.Value; }
            set { base.Value = (byte)value; }
        }

        public new DataUnitsEnum OriginalValue
        {
            get { return (DataUnitsEnum)base.OriginalValue; }
        }
        #endregion
    }
}
