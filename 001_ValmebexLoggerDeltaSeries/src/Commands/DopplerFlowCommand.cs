/*
 * Carries the DSF command for Doppler flow. Its nine fields put pipe area source, pipe diameter
 * and sensor offset between the messaging flag and the SMS message type, so its indexes differ
 * from those of the other Doppler commands.
 */
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DopplerFlowCommand : DopplerBaseCommand
    {
        public override FieldFlag LoggingEnable
        {
            get { return (FieldFlag)Fields[0]; }
        }

        public override FieldFlag MessagingEnabled
        {
            get { return (FieldFlag)Fields[1]; }
        }

        public FieldInt32 PipeAreaSource
        {
            get { return (FieldInt32)Fields[2]; }
        }

        public FieldFloat PipeDiameter
        {
            get { return (FieldFloat)Fields[3]; }
        }

        public FieldFloat SensorOffset
        {
            get { return (FieldFloat)Fields[4]; }
        }

        public override FieldSMSMessageType SMSMessageType
        {
            get { return (FieldSMSMessageType)Fields[5]; }
        }

        public FieldFloat CAL
        {
            get { return (FieldFloat)Fields[6]; }
        }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum
        {
            get { return (FieldLoggingFunctionEnum)Fields[7]; }
        }

        public override FieldUnits UnitsEnum
        {
            get { return (FieldUnits)Fields[8]; }
        }

        public DopplerFlowCommand()
            : base("DSF")
        {
            // Each field's index comes from its position here and must match the cast in its
            // accessor; inserting a field shifts every later index.
            Fields.Add(new FieldFlag()); // 0
            Fields.Add(new FieldFlag()); // 1
            Fields.Add(new FieldInt32()); // 2
            Fields.Add(new FieldFloat()); // 3
            Fields.Add(new FieldFloat()); // 4
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Generic_10bit_report)); // 5
            Fields.Add(new FieldFloat()); // 6
            Fields.Add(new FieldLoggingFunctionEnum()); // 7
            // Units start as Volume_L and the SMS message type as Generic_10bit_report; the other
            // fields use their default constructors.
            Fields.Add(new FieldUnits(DataUnitsEnum.Volume_L)); // 8
        }
    }
}
