/*
 * Turns a file read from the logger into control output events. Once the base parse succeeds, the
 * file path gives the day and an index, and each line holding "hh:mm:ss,code" becomes an event
 * stamped with that day plus the line's time. SiteName is copied into each event when ParseData
 * runs, so it has to be set before parsing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public struct ControlOutputEvent
    {
        public string Sitename
        {
            get;
            set;
        }

        public DateTime Timestamp
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
    }

    public class ControlOutputDataFile : FileRead
    {
        public IEnumerable<ControlOutputEvent> Data
        {
            get;
            set;
        }

        public string SiteName
        {
            get;
            set;
        }

        public int Index
        {
            get;
            set;
        }

        Regex m_DataRegex;

        Regex m_FilePathRegex;

        public ControlOutputDataFile(string filePath)
            : base( filePath )
        {
            // This pattern is not anchored, so the time, comma and one or two word characters may
            // sit anywhere in a line, and any text after them is ignored.
            m_DataRegex = new Regex("(?<timestamp>\\d\\d:\\d\\d:\\d\\d),(?<description>\\w\\w?)", RegexOptions.IgnoreCase );

            // The path must end with a backslash, one digit, the four-digit year, the two-digit
            // month, then the one-digit index, a dash, the two-digit day and two more digits
            // before "txt".
            m_FilePathRegex = new Regex("\\\\\\d\\\\(?<year>\\d{4})\\\\(?<month>\\d{2})\\\\(?<index>\\d)-(?<day>\\d{2})\\d{2}.txt", RegexOptions.IgnoreCase);
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            if (base.OnParse(strCommand, out error))
            {
                ParseData();
                return true;
            }

            return false;
        }

        private bool ParseFilePath( out DateTime timestamp )
        {
            timestamp = DateTime.Now;

            Match m = m_FilePathRegex.Match( FilePath.Value );
            int index = 0;
            // Index is set whenever the index group parses, even if the date then fails; on no
            // match the group is empty and Index keeps its old value.
            if ( Int32.TryParse( m.Groups[ "index" ].Value, out index ) )
                Index = index;
            return m.Success && DateTime.TryParseExact( m.Groups[ "year" ] + m.Groups[ "month" ].Value + m.Groups[ "day" ].Value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out timestamp );
        }

        public void ParseData()
        {
            var events = new List<ControlOutputEvent>();

            DateTime logTimestamp = DateTime.Now;
            // If the path gives no valid date, Data keeps its previous value and OnParse still
            // reports success.
            if ( !ParseFilePath( out logTimestamp ) )
                return;

            foreach ( var line in Lines )
            {
                Match m = m_DataRegex.Match( line );
                if ( !m.Success )
                    continue;

                TimeSpan timestamp = new TimeSpan();
                // A line that matches but whose time does not parse is skipped rather than failing
                // the whole file.
                if ( !TimeSpan.TryParse( m.Groups[ "timestamp" ].Value, out timestamp ) )
                    continue;

                events.Add( new ControlOutputEvent { Sitename = SiteName, Timestamp = logTimestamp.Add( timestamp ), Description = m.Groups[ "description" ].Value } );
            }

            Data = events;
        }


    }
}
