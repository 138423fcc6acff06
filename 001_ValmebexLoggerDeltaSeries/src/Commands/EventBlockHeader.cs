/*
 * Event block header whose prefix is a double quote. After the inherited channel and date fields
 * come three fields at indices 2 to 4: event type, a float event value and an active-high flag,
 * which the properties read by position.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    using Valmebex.Logger.DeltaSeries;
    using Valmebex.Logger.DeltaSeries.Fields;

    public class EventBlockHeader : DeltaBlockHeader
    {
        public EventBlockHeader() : base("\"")
        {
            this.Fields.Add(new FieldEventTypeEnum());
            this.Fields.Add(new FieldFloat());
            this.Fields.Add(new FieldFlag());


        }

        public FieldEventTypeEnum EventType
        {
            get
            {
                return (FieldEventTypeEnum)this.Fields[2];
            }
        }

        public FieldFloat EventValue
        {
            get
            {
                return (FieldFloat) this.Fields[3];
            }
        }

        public FieldFlag ActiveHigh
        {
            get
            {
                return (FieldFlag) this.Fields[4];
            }
        }
    
    }
}
