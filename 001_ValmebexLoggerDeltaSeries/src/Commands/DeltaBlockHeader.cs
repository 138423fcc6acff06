/*
 * Base class for read-only block header records. It takes the record prefix with empty send and
 * receive prefixes, and puts a channel string at index 0 and a date at index 1, so subclasses add
 * their fields from index 2.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    using Valmebex.Logger.DeltaSeries.Fields;
    using System;
    
    public class DeltaBlockHeader : DeltaCommand
    {
        public DeltaBlockHeader(string a_strCommandPrefix) : 
                base(a_strCommandPrefix, "", "")
        {
            IsReadOnly = true;
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.Date));

        }

        public ChannelIndex Channel
        {
            get
            {
                // Parses the text of field 0 on every read.
                return ChannelIndex.FromString(this.Fields[0].ToString());
            }
        }

        public DateTime Date
        {
            get
            {
                return ((FieldDateTime) this.Fields[1]).Value;
            }
        }


    }
}
