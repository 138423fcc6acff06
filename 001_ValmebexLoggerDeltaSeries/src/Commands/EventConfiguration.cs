/*
 * Holds a channel's event setup under the "EC" prefix: an event type, a float event value and an
 * active-high flag that starts false. They sit in Fields at indexes 0 to 2 and are read through
 * casting properties. All three get AlwaysNeverQuery priority, and the command is marked
 * non-volatile.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class EventConfiguration : ChannelIndexCommand
    {
        public EventConfiguration(ChannelIndex channelIndex): base("EC", channelIndex)
        {
            this.Fields.Add(new FieldEventTypeEnum());
            this.Fields.Add(new FieldFloat());
            this.Fields.Add(new FieldFlag(false));

            EventType.Priority = FieldPriority.AlwaysNeverQuery;
            this.EventValue.Priority = FieldPriority.AlwaysNeverQuery;
            this.IsActiveOnHigh.Priority = FieldPriority.AlwaysNeverQuery;
            this.IsVolatile = false;
            foreach (var field in Fields)
            {
                field.ValueChanging += item_ValueChanging;
            }
        }

        private void item_ValueChanging(object sender, ValueChangingEventsArgs<object> e)
        {
        }

        public FieldEventTypeEnum EventType { get { return (FieldEventTypeEnum) Fields[0]; } }

        public FieldFloat EventValue { get { return (FieldFloat) Fields[1]; } }

        public FieldFlag IsActiveOnHigh { get { return (FieldFlag) Fields[2]; } }


        #region Overrides of DeltaCommand

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            bool parsed = base.OnParse(strCommand, out error);
            // If the base parse fails only because the reply held exactly one parameter, the count
            // error is replaced by a ValidCommandReport and true is returned. Any other outcome,
            // failed or not, comes straight from the base parse.
            if (error is ParameterCountErrorReport && (error as ParameterCountErrorReport).NumberReceived == 1)
            {
                error = new ValidCommandReport();
                return true;
            }
            
            
            return parsed;
        }

        #endregion
    }
}
