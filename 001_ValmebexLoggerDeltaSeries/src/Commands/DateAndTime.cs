/*
 * Carries the "DT" command, with a date field at index 0 and a long-time field at index 1; by
 * default it is sent with "#" and received with "d". When AlwaysNow is set, ToString puts the
 * current clock into both fields, formats through the base class and then restores the stored
 * values. The object therefore keeps what was parsed or assigned.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    using Valmebex.Logger.DeltaSeries.Fields;
    using System;

    public class DateAndTime : DeltaCommand
    {
        public FieldDateTime LoggerDate
        {
            get
            {
                return (FieldDateTime)this.Fields[0];
            }
            set
            {
                // The setter swaps the field object in the list, and Day and ToString then use the
                // new object.
                this.Fields[0] = value;
            }
        }

        public FieldDateTime LoggerTime
        {
            get
            {
                return (FieldDateTime)this.Fields[1];
            }
            set
            {
                this.Fields[1] = value;
            }
        }

        /// <summary>
        /// The weekday comes from the date field at index 0 only.
        /// </summary>
        public DayOfWeek Day
        {
            get
            {
                return ((FieldDateTime)Fields[0]).Value.DayOfWeek;
            }
        }

        public DateAndTime(string strSendPrefix = "#", string strReceivePrefix = "d")
            : base("DT", strSendPrefix, strReceivePrefix)
        {
            this.Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.Date));
            this.Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
        }

        public bool AlwaysNow { get; set; }

        public override string ToString(CommandFormat format)
        {
            DateTime originalTime = new DateTime();
            DateTime originalDate = new DateTime();
            if (AlwaysNow)
            {
                originalTime = LoggerTime.Value;
                originalDate = LoggerDate.Value;
                LoggerTime.Value = DateTime.Now;
                LoggerDate.Value = DateTime.Now;
            }
            // The base formatter reads the field values as they are at this moment, so the clock
            // must be put in before this call and the old values restored after it.
            string str = base.ToString(format);
            if (AlwaysNow)
            {
                LoggerTime.Value = originalTime;
                LoggerDate.Value = originalDate;
            }
            return str;
        }
    }
}
