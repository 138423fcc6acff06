/*
 * Base for the Doppler channel commands, which are sent with "#" and received with "d"; each
 * subclass maps these five abstract accessors onto its own field positions.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public abstract class DopplerBaseCommand : DeltaCommand
    {
        public DopplerBaseCommand(string commandPrefix)
            : base(commandPrefix, "#", "d")
        {
        }

        public abstract FieldFlag LoggingEnable { get; }
        public abstract FieldFlag MessagingEnabled { get; }
        public abstract FieldSMSMessageType SMSMessageType { get; }
        public abstract FieldLoggingFunctionEnum ChannelDescriptionEnum { get; }
        public abstract FieldUnits UnitsEnum { get; }
    }
}
