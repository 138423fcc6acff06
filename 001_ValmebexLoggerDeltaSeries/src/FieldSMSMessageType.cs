/*
 * Presents a hex field's integer value as a MessageTypeCode, casting to the enum and back to int
 * on each access.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries
{
    public class FieldSMSMessageType : FieldHex
    {
        /// <summary>
        /// Because new hides rather than overrides the base Value, code that holds this object as
        /// FieldHex still gets the plain int.
        /// </summary>
        public new MessageTypeCode Value
        {
            get
            {
                return (MessageTypeCode)base.Value;
            }
            set
            {
                base.Value = (int)value;
            }
        }

        public FieldSMSMessageType() : base() { }

        public FieldSMSMessageType(MessageTypeCode messageType) : base((int)messageType) { }
    }
}
