/*
 * Carries the DSV command for Doppler velocity. Its six fields follow the depth command's layout:
 * two flags, SMS message type, calibration float, channel description and units.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DopplerVelocityCommand : DopplerBaseCommand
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

        public FieldFloat CAL
        {
            get { return (FieldFloat)Fields[3]; }
        }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum
        {
            get { return (FieldLoggingFunctionEnum)Fields[4]; }
        }

        public override FieldUnits UnitsEnum
        {
            get { return (FieldUnits)Fields[5]; }
        }

        /// <summary>
        /// Fields are added in index order, each marked by the comment above it, and must match the
        /// casts in the accessors; the SMS message type starts as Generic_10bit_report.
        /// </summary>
        public DopplerVelocityCommand()
            : base("DSV")
        {
            // 0
            Fields.Add(new FieldFlag());
            // 1
            Fields.Add(new FieldFlag());
            // 2
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Generic_10bit_report));
            // 3
            Fields.Add(new FieldFloat());
            // 4
            Fields.Add(new FieldLoggingFunctionEnum());
            // 5
            Fields.Add(new FieldUnits());
        }
    }
}
