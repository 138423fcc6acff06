/*
 * Exposes a byte field as the DepthToFlow enumeration, casting on read and storing the underlying
 * byte on write.
 */
using Valmebex.Logger.DeltaSeries.Enumerations;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldDepthToFlowEnumeration : FieldUInt8
    {
        public new DepthToFlow Value
        {
            get
            {
                return ((DepthToFlow) base.Value);
            }
            set
            {
                base.Value = (byte)value;
            }
        }
    }
}
