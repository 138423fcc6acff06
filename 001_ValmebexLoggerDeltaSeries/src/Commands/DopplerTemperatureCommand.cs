/*
 * Carries the DST command for Doppler temperature, with five fields: logging and messaging flags,
 * SMS message type, channel description and units, and no calibration field.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DopplerTemperatureCommand : DopplerBaseCommand
    {
        public override FieldFlag LoggingEnable
        {
            get { return (FieldFlag)Fields[0]; }
        }

        public override FieldFlag MessagingEnabled
        {
            get { return (FieldFlag)Fields[1]; }
        }

        public override FieldSMSMessageType SMSMessageType
        {
            get { return (FieldSMSMessageType)Fields[2]; }
        }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum
        {
            get { return (FieldLoggingFunctionEnum)Fields[3]; }
        }

        public override FieldUnits UnitsEnum
        {
            get { return (FieldUnits)Fields[4]; }
        }

        public DopplerTemperatureCommand()
            : base("DST")
        {
            // With no calibration float, channel description and units sit at indexes 3 and 4, one
            // lower than in the depth and velocity commands; these additions must stay in step
            // with the accessor casts.
            Fields.Add(new FieldFlag()); // 0
            Fields.Add(new FieldFlag()); // 1
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Generic_10bit_report)); // 2
            Fields.Add(new FieldLoggingFunctionEnum()); // 3
            Fields.Add(new FieldUnits()); // 4
        }
    }
}
