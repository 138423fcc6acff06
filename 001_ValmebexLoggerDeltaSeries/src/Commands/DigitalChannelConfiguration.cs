/*
 * Models the "DCC" configuration command for one numbered digital channel, by default sent with
 * "#" and received with "d". The constructor adds 29 fields in a fixed order, and each property
 * returns the field object at its index, so the adds and the indices must stay in step. The
 * overridden properties give ChannelConfigCommand the shared settings: enable, messaging,
 * intervals, SMS type, logging function, units and shadow flag. The constructor makes Flow the
 * default logging function, and CanSMSMessagesCompress checks it together with the SMS interval,
 * the units and the two flags.
 */
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Fields;
using Valmebex.Logger.DeltaSeries.ErrorReporting;
using Valmebex.Logger.DeltaSeries;



namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DigitalChannelConfiguration: ChannelConfigCommand 
    {
        /// <summary>
        /// Overrides return the field object itself, so callers read or set the value through it.
        /// </summary>
        public override FieldFlag Enabled { get { return (FieldFlag)Fields[0]; } }

        public FieldDigitalType SensorType { get { return (FieldDigitalType)Fields[1]; } }
        public FieldFlag ContinuousPower { get { return (FieldFlag)Fields[2]; } }
        public FieldFlag VoltageDoubler { get { return (FieldFlag)Fields[3]; } }
   
        public FieldFlag CombinePulseCounts { get { return (FieldFlag)Fields[4]; } }
        public override FieldFlag MessagingEnabled { get { return (FieldFlag)Fields[5]; } }

        public override FieldTimeInterval SampleInterval { get { return (FieldTimeInterval)Fields[6]; } }
        public override FieldTimeInterval LogInterval { get { return (FieldTimeInterval)Fields[7]; } }
        public override FieldTimeInterval MinMaxSampleInterval { get { return (FieldTimeInterval)Fields[8]; } }
        public override FieldTimeInterval SMSDataInterval { get { return (FieldTimeInterval)Fields[9]; } }
        public FieldTimeInterval EventLogMinimumPeriod { get { return (FieldTimeInterval)Fields[10]; } }
        public FieldTimeInterval PulseIntervalTimingMinimumPeriod { get { return (FieldTimeInterval)Fields[11]; } }

        public FieldFloat FCALA { get { return (FieldFloat)Fields[12]; } }
        public FieldFloat FCALB { get { return (FieldFloat)Fields[13]; } }

        public FieldRateLoggingEnum RateLoggingEnum { get { return (FieldRateLoggingEnum)Fields[14]; } }
        public FieldUInt8 SensorIndex { get { return (FieldUInt8)Fields[15]; } }
        public override FieldSMSMessageType SMSMessageType { get { return (FieldSMSMessageType)Fields[16]; } }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum { get { return (FieldLoggingFunctionEnum)Fields[17]; } }

        public override FieldUnits UnitsEnum { get { return (FieldUnits)Fields[18]; } }
        /// <summary>
        /// The width and the eight FlashFire fields take indices 19 to 27, in order.
        /// </summary>
        public FieldUInt8 FlashFireWidth { get { return (FieldUInt8)Fields[19]; } }
        public FieldUInt8 FlashFire0 { get { return (FieldUInt8)Fields[20]; } }
        public FieldUInt8 FlashFire1 { get { return (FieldUInt8)Fields[21]; } }
        public FieldUInt8 FlashFire2 { get { return (FieldUInt8)Fields[22]; } }
        public FieldUInt8 FlashFire3 { get { return (FieldUInt8)Fields[23]; } }
        public FieldUInt8 FlashFire4 { get { return (FieldUInt8)Fields[24]; } }
        public FieldUInt8 FlashFire5 { get { return (FieldUInt8)Fields[25]; } }
        public FieldUInt8 FlashFire6 { get { return (FieldUInt8)Fields[26]; } }
        public FieldUInt8 FlashFire7 { get { return (FieldUInt8)Fields[27]; } }
        public override FieldFlag IsShadowChannel { get { return (FieldFlag)Fields[28]; } }

        public DigitalChannelConfiguration(int channelnumber, string strSendPrefix = "#", string strReceivePrefix = "d")
            : base("DCC", channelnumber, strSendPrefix, strReceivePrefix)
        {
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldDigitalType());
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldFlag());         
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldRateLoggingEnum());
            Fields.Add(new FieldUInt8());
            // The SMS message type starts as Flow_10bit_report.
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Flow_10bit_report));
            Fields.Add(new FieldLoggingFunctionEnum());
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldUInt8());
            // Index 28, read by IsShadowChannel, is the only field given ReadOnly priority.
            Fields.Add(new FieldFlag() { Priority = FieldPriority.ReadOnly });
            // This must come after the adds, because ChannelDescriptionEnum reads Fields[17],
            // which does not exist until then.
            ChannelDescriptionEnum.Value = LoggingFunctionEnum.Flow;
        }

        /// <summary>
        /// Returns true only when all five conditions hold; any single mismatch, such as units
        /// other than l, gives false.
        /// </summary>
        public bool CanSMSMessagesCompress()
        {
            // Thanks to && short-circuiting, the Enabled and MessagingEnabled flags are read only
            // if the SMS data interval is FIFTEEN_MIN, the function is Flow and the units are l.
            if (SMSDataInterval.Value == TimeInterval.FIFTEEN_MIN && ChannelDescriptionEnum.Value == LoggingFunctionEnum.Flow 
                && UnitsEnum.Value == DataUnitsEnum.l && Enabled.Value.Value && MessagingEnabled.Value.Value)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds no checks of its own; parsing and errors come from the base class.
        /// </summary>
        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            return base.OnParse(strCommand, out error);
        }
    }
}
