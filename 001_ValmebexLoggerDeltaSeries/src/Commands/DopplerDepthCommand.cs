/*
 * Carries the DSD command for Doppler depth, with six fields: logging and messaging flags, an SMS
 * message type, a calibration float, a channel description and units.
 */
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DopplerDepthCommand : DopplerBaseCommand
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

        public DopplerDepthCommand()
            : base("DSD")
        {
            // The order of these additions fixes each field's index and must match the casts in
            // the accessors above; a mismatch throws InvalidCastException when that accessor is
            // read.
            Fields.Add(new FieldFlag()); // 0
            Fields.Add(new FieldFlag()); // 1
            // The SMS message type starts as Generic_10bit_report.
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Generic_10bit_report)); // 2
            Fields.Add(new FieldFloat()); // 3
            Fields.Add(new FieldLoggingFunctionEnum()); // 4
            Fields.Add(new FieldUnits()); // 5
        }
    }
}
