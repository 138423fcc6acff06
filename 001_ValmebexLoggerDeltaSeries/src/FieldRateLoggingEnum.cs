/*
 * Packs a logging rate and a volume-logging flag into one byte field, with the rate in bits 0 and
 * 1 and the flag in bit 2.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries
{
    public class FieldRateLoggingEnum : FieldUInt8
    {
        public RateLoggingEnum RateOfLogging
        {
            get { return (RateLoggingEnum)(Value & 3); }
            // Each setter rebuilds the whole byte from its new value plus the other part's current
            // reading, so any bits above bit 2 are cleared.
            set { SetValue(AllowVolumeLogging, value); }
        }

        public bool AllowVolumeLogging
        {
            get { return (Value & 4) == 4; }
            set { SetValue(value, RateOfLogging); }
        }

        public FieldRateLoggingEnum() : base() { }

        public FieldRateLoggingEnum(RateLoggingEnum defaultValue, bool allowVolumeLogging)
        {
            SetValue(allowVolumeLogging, defaultValue);
        }

        private void SetValue(bool allowVolumeLogging, RateLoggingEnum loggingRate)
        {
            // Example: flag true with a rate whose numeric value is 2 gives 0x04 | 0x02 = 6, which
            // reads back as 6 & 3 = 2 and 6 & 4 = 4, so true.
            byte val = (byte)(allowVolumeLogging ? 0x04 : 0x00);
            val |= (byte)(loggingRate);
            
            Value = val;
        }
    }
}
