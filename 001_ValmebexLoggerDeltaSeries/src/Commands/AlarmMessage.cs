/*
 * Parses an alarm reply by trying several fixed field layouts in turn and keeping the first one
 * that accepts the text. It then exposes that layout's date and time as one timestamp, and its
 * other fields as one display string. The constructor builds the three candidate commands, OnParse
 * chooses among them, and AlarmDateTime and AlarmString read whichever candidate was last chosen.
 * Until a parse succeeds, both properties return fallback values instead of parsed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Valmebex.Logger.DeltaSeries.Additions;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AlarmMessage : DeltaCommand
    {
        /// <summary>
        /// Candidate layouts, all built with the same prefix; list order decides which layout wins
        /// when more than one could parse a reply.
        /// </summary>
        private List<DeltaCommand> m_alarmMessages;

        public AlarmMessage(string alarmClear)
            : base(alarmClear, "#", "d")
        {
            // Old is tried before New, which would accept an Old reply and drop its last fields;
            // Other has the fewest fields, so it comes last.
            m_alarmMessages = new List<DeltaCommand>();
            m_alarmMessages.Add(new AlarmMessageOld(alarmClear));
            m_alarmMessages.Add(new AlarmMessageNew(alarmClear));
            m_alarmMessages.Add(new AlarmMessageOther(alarmClear));

            m_currentMessage = null;
        }

        /// <summary>
        /// The candidate that last parsed successfully; null before the first success, and left as
        /// it was when a later parse fails.
        /// </summary>
        private DeltaCommand m_currentMessage;

        public DateTime AlarmDateTime
        {
            get
            {
                if (m_currentMessage != null)
                {
                    DateTime Date = (DateTime)m_currentMessage.Fields[0].Value;
                    DateTime Time = (DateTime)m_currentMessage.Fields[1].Value;

                    // Year, month and day come from field 0, and hour, minute and second from
                    // field 1; milliseconds are dropped.
                    return new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, Time.Second);
                }
                else
                {
                    // With nothing parsed yet, the current local time is returned rather than an
                    // error.
                    return DateTime.Now;
                }
            }
        }

        public string AlarmString
        {
            get
            {
                if (m_currentMessage != null)
                {
                    StringBuilder message = new StringBuilder(CommandPrefix + " ");

                    //skip first 2 fields (the date and time), skip last field as well,
                    //add all the rest with a ", " separater between fields
                    int count = m_currentMessage.Fields.Count;
                    // For the eight-field layout count is 8, so fields 2 to 6 are each followed by
                    // ", " and field 7 is appended last; for the four-field layout only field 2
                    // goes through the loop before field 3.
                    for (int i = 2; i < count - 1; i++)
                    {
                        if (m_currentMessage.Fields[i].Value != null)
                        {
                            message.Append(m_currentMessage.Fields[i].Value.ToString());
                        }
                        message.Append(", ");
                    }
                    message.Append(m_currentMessage.Fields[count - 1]);
                    // StringTerminator occurrences are stripped from the whole assembled text,
                    // prefix included.
                    return message.ToString().Replace(EscapeSequence.StringTerminator, string.Empty);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            try
            {
                foreach (DeltaCommand message in m_alarmMessages)
                {
                    // Every candidate parses the same input; the error from a failed attempt is
                    // overwritten by the next attempt.
                    if (message.Parse(strCommand, out error))
                    {
                        m_currentMessage = message;
                        return true;
                    }
                }
                // Index -1 marks that no single parameter is at fault, because every layout
                // rejected the reply.
                error = new InvalidParameterErrorReport(strCommand, this, -1);
                return false;
            }
            catch
            {
                // Any exception thrown by a candidate's parse is reported as a format error, and
                // the method returns false.
                error = new InvalidFormatErrorReport(strCommand, this);
            }
            return false;
        }
    }

    /// <summary>
    /// Eight fields: date, time, four strings, one float and a closing string.
    /// </summary>
    public class AlarmMessageNew : DeltaCommand
    {
        public AlarmMessageNew(string alarmClear)
            : base(alarmClear, "#", "d")
        {
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.Date));
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldString());
        }
    }

    /// <summary>
    /// Like the new layout but with a second float, plus a third float when the prefix is exactly
    /// "ALMCLR", giving nine or ten fields.
    /// </summary>
    public class AlarmMessageOld : DeltaCommand
    {
        public AlarmMessageOld(string alarmClear)
            : base(alarmClear, "#", "d")
        {
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.Date));
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            // Equals is case-sensitive here, so "almclr" does not add the clear-value field.
            if (alarmClear.Equals("ALMCLR"))
            {
                Fields.Add(new FieldFloat());//Alarm Clear Value
            }
            Fields.Add(new FieldString());
        }
    }

    /// <summary>
    /// Shortest layout: date, time and two strings.
    /// </summary>
    public class AlarmMessageOther : DeltaCommand
    {
        public AlarmMessageOther(string alarmClear)
            : base(alarmClear, "#", "d")
        {
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.Date));
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            Fields.Add(new FieldString());
            Fields.Add(new FieldString());
        }
    }
}
