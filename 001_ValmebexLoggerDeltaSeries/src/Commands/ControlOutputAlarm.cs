/*
 * Holds a CONTROL message with four fields in fixed order: a date, a time, a site name and a
 * description.
 */
using System;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Fields;


namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class ControlOutputAlarm : DeltaCommand
    {
        public DateTime Timestamp
        {
           // Only the time of day of Time is added to the whole value of Date, so a Date at
           // midnight plus a Time of 13:45:10 gives that day at 13:45:10; any time carried in Date
           // would be added to as well.
           get { return Date.Value.Add( Time.Value.TimeOfDay ); }
        }

        public FieldDateTime Date
        {
           get { return (FieldDateTime) Fields[0]; }
        }

        public FieldDateTime Time
        {
           get { return (FieldDateTime)Fields[1]; }
        }

        public FieldString SiteName
        {
           get { return (FieldString)Fields[2]; }
        }

        public FieldString Description
        {
           get { return (FieldString)Fields[3]; }
        }

        public ControlOutputAlarm()
           : base( "CONTROL", "#", "d" )
        {
           Fields.Add( new FieldDateTime( FieldDateTime.DisplayType.Date ) ); // 0
           Fields.Add( new FieldDateTime( FieldDateTime.DisplayType.LongTime ) ); // 1
           Fields.Add( new FieldString() ); // 2
           Fields.Add( new FieldString() ); // 3
        }
    }
}
