/*
 * Exposes the underlying byte as an ExtendedEventSensorType value, casting it on get and set.
 */
namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldExtendedEventSensorType : FieldUInt8
    {
        public ExtendedEventSensorType Value
        {
            get { return (ExtendedEventSensorType)base.Value; }
            set { base.Value = (byte)value; }
        }
    }
}
