namespace Valmebex.Logger.DeltaSeries.Commands
{
    using DalleRex.CommonData;
    using Valmebex.Logger.DeltaSeries.Fields;
    using System;
    using System.Linq;

    /// <summary>
    /// Data block header with the prefix "!". Indices 2-10 are time, interval, data type, units,
    /// GPS time, latitude, N/S, longitude and E/W; index 11 is the GPS fix quality.
    /// </summary>
    public class DataBlockHeader : DeltaBlockHeader
    {
        public DataBlockHeader()
            : base("!")
        {
            this.Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            this.Fields.Add(new FieldTimeInterval());
            this.Fields.Add(new FieldDataType());
            this.Fields.Add(new FieldUnits());
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldFloat());
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldFloat());
            this.Fields.Add(new FieldString());
            this.Fields.Add(new FieldInt32());
        }

        public DateTime Time
        {
            get
            {
                return ((FieldDateTime)this.Fields[2]).Value;
            }
        }

        public TimeInterval Interval
        {
            get
            {
                return ((FieldTimeInterval)this.Fields[3]).Value;
            }
        }


        public FieldDataType ChannelDescriptionEnum
        {
            get
            {
                return (FieldDataType)this.Fields[4];
            }
        }

        public FieldUnits UnitsEnumerator
        {
            get
            {
                return (FieldUnits)this.Fields[5];
            }
        }

        public string TimeOfGPS
        {
            get
            {
                return ((FieldString)this.Fields[6]).Value;
            }
        }

        public float Latitude
        {
            get
            {
                return ((FieldFloat)this.Fields[7]).Value;
            }
        }

        public string NorthSouth
        {
            get
            {
                return ((FieldString)this.Fields[8]).Value;
            }
        }

        public float Longitude
        {
            get
            {
                return ((FieldFloat)this.Fields[9]).Value;
            }
        }

        public string EastWest
        {
            get
            {
                return ((FieldString)this.Fields[10]).Value;
            }
        }

        public int FixQuality
        {
            get
            {
                return ((FieldInt32)this.Fields[11]).Value;
            }
        }

        /// <summary>
        /// Turns a ddmm.mmmm latitude into signed decimal degrees: the hundreds are degrees and the
        /// rest minutes. For example, 5130.5 gives 51 + 30.5/60 = 51.5083, and 930.5 gives 9 +
        /// 30.5/60 = 9.5083. A south value is negated.
        /// </summary>
        public float Lat
        {
            get
            {
                // Zero means no position, and it converts to zero.
                float actual_lat = ToDegrees(Latitude);

                if(NorthSouth=="S")
                {
                    actual_lat = -actual_lat;
                }
                return actual_lat;
            }
        }

        /// <summary>
        /// Turns a dddmm.mmmm longitude into signed decimal degrees, the hundreds being degrees. For
        /// example, 12345.6 gives 123 + 45.6/60 = 123.76, and 530.25 gives 5 + 30.25/60 = 5.504. A
        /// west value is negated.
        /// </summary>
        public float Lon
        {
            get
            {
                float actual_lon = ToDegrees(Longitude);

                if(EastWest=="W")
                {
                    actual_lon = -actual_lon;
                }
                return actual_lon;
            }
        }

        private static float ToDegrees(float degreesAndMinutes)
        {
            int degrees = (int)(degreesAndMinutes / 100);
            return degrees + (degreesAndMinutes - degrees * 100) / 60;
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            bool parsedOk = base.OnParse(strCommand, out error);
            // A header for an inactive channel parses cleanly but is still rejected, with a
            // header-specific error.
            if(parsedOk && Interval == TimeInterval.InactiveChannel)
            {
                error = new ErrorReporting.HeaderTimeIntervalErrorReport(strCommand, this);
                return false;
            }

            return parsedOk;
        }
    }
}
