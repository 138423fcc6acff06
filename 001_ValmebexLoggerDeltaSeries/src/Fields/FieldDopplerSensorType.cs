/*
 * Exposes the underlying byte as a SerialSensorTypes value, casting it to and from the enum.
 */
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldDopplerSensorType : FieldUInt8
    {
        public SerialSensorTypes Value
        {
            get { return (SerialSensorTypes)base.Value; }
            set { base.Value = (byte)value; }
        }
    }
}
