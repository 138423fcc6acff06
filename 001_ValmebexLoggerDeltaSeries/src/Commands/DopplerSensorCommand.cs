/*
 * Carries the DSC channel configuration command for a Doppler sensor on a numbered channel, with
 * send and receive prefixes defaulting to "#" and "d". Seven fields hold the enable flag, sensor
 * type, depth source flag, depth data channel and three intervals.
 */
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DopplerSensorCommand : ChannelConfigCommand
    {
        public override FieldFlag Enabled
        {
            get { return (FieldFlag)Fields[0]; }
        }

        public FieldDopplerSensorType SensorType
        {
            get { return (FieldDopplerSensorType)Fields[1]; }
        }

        public FieldFlag DepthSourceFlag
        {
            get { return (FieldFlag)Fields[2]; }
        }

        public FieldInt16 DepthDataChannel
        {
            get { return (FieldInt16)Fields[3]; }
        }

        public override FieldTimeInterval LogInterval
        {
            get { return (FieldTimeInterval)Fields[4]; }
        }

        public override FieldTimeInterval MinMaxSampleInterval
        {
            get { return (FieldTimeInterval)Fields[5]; }
        }

        public override FieldTimeInterval SMSDataInterval
        {
            get { return (FieldTimeInterval)Fields[6]; }
        }

        public DopplerSensorCommand(int channelnumber, string strSendPrefix = "#", string strReceivePrefix = "d")
            : base("DSC", channelnumber, strSendPrefix, strReceivePrefix)
        {
            // These positions must match the casts in the accessors above, with LogInterval,
            // MinMaxSampleInterval and SMSDataInterval at indexes 4, 5 and 6.
            Fields.Add(new FieldFlag()); // 0
            Fields.Add(new FieldDopplerSensorType()); // 1
            Fields.Add(new FieldFlag()); // 2
            Fields.Add(new FieldInt16()); // 3
            Fields.Add(new FieldTimeInterval()); // 4
            Fields.Add(new FieldTimeInterval()); // 5
            Fields.Add(new FieldTimeInterval()); // 6
        }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum
        {
            // The members from here on have no field in DSC. Each get builds a new default object,
            // so a value set on the result is not kept and the next read returns a fresh default.
            get { return new FieldLoggingFunctionEnum(default(LoggingFunctionEnum)); }
        }

        public override FieldFlag IsShadowChannel
        {
            get { return new FieldFlag(); }
        }

        public override FieldFlag MessagingEnabled
        {
            get { return new FieldFlag(); }
        }

        public override FieldTimeInterval SampleInterval
        {
            get { return new FieldTimeInterval(); }
        }

        public override FieldSMSMessageType SMSMessageType
        {
            // The SMS message type here is None, unlike the Generic_10bit_report default the other
            // Doppler commands use.
            get { return new FieldSMSMessageType(MessageTypeCode.None); }
        }

        public override FieldUnits UnitsEnum
        {
            get { return new FieldUnits(); }
        }
    }
}
