/*
 * Presents the byte as an EventDataBlockTypes value. The original value can also be set directly,
 * by casting the enum to a byte and going through the FieldBase property.
 */
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldEventTypeEnum : FieldUInt8
    {
        public EventDataBlockTypes Value
        {
            get { return (EventDataBlockTypes)base.Value; }
            set { base.Value = (byte)value; }
        }

        public new EventDataBlockTypes OriginalValue
        {
            get { return (EventDataBlockTypes)base.OriginalValue; }
            set { ((FieldBase)this).OriginalValue = (byte)value; }
        }
    }
}
