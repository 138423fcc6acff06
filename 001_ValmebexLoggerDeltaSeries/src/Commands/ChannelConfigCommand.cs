/*
 * Serves as the abstract base for numbered channel configuration commands. It declares the typed
 * fields every concrete command must expose: logging, sample, min/max and SMS intervals, enable
 * and messaging flags, SMS message type, logging function, units and the shadow-channel flag.
 * Callers can therefore handle different channel commands alike.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public abstract class ChannelConfigCommand : NumberedCommand
    {
        #region Abstract properties

        public abstract FieldTimeInterval LogInterval { get; }

        public abstract FieldTimeInterval SampleInterval { get; }

        public abstract FieldFlag Enabled { get; }

        public abstract FieldFlag MessagingEnabled { get; }

        public abstract FieldTimeInterval MinMaxSampleInterval { get; }

        public abstract FieldTimeInterval SMSDataInterval { get; }

        public abstract FieldSMSMessageType SMSMessageType { get; }

        public abstract FieldLoggingFunctionEnum ChannelDescriptionEnum { get; }

        public abstract FieldUnits UnitsEnum { get; }

        public abstract FieldFlag IsShadowChannel { get; }

        #endregion

        #region Construction

        public ChannelConfigCommand(string strCommandPrefix, int intNumber, string strSendPrefix, string strReceivePrefix)
            : base(strCommandPrefix, intNumber)
        {
        }

        #endregion
    }
}
