using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Exposes the byte as an event data block type.
    /// </summary>
    public class FieldEventTypeEnum : FieldUInt8
    {
        public EventDataBlockTypes Value
        {
            get { return (EventDataBlockTypes)(byte)base.Value; }
            set { base.Value = (byte)value; }
        }

        public new EventDataBlockTypes OriginalValue
        {
            get { return (EventDataBlockTypes)(byte)base.OriginalValue; }
            set { ((FieldBase)this).OriginalValue = (byte)value; }
        }
    }
}
