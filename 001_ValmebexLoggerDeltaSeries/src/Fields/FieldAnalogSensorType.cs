
/*
 * Exposes the underlying byte as an AnalogueSensorTypes value, casting it on get and set.
 */
namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldAnalogSensorType : FieldUInt8
    {
        public AnalogueSensorTypes Value
        {
            get { return (AnalogueSensorTypes)base.Value; }
            set { base.Value = (byte)value; }
        }
    }
}
