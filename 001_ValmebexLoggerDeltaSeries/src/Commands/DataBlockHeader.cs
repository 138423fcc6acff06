namespace Valmebex.Logger.DeltaSeries.Commands
{
    using DalleRex.CommonData;
    using Valmebex.Logger.DeltaSeries.Fields;
    using System;
    using System.Linq;

    /// <summary>
    /// Data block header with the prefix "!". Indices 2-10 are time, interval, data type, units,
    /// GPS time, latitude, N/S, longitude and E/W.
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
        /// Turns a ddmm.mmmm latitude into signed decimal degrees. The first two characters are
        /// degrees and the rest are minutes. For example, 5130.5 gives 51 + 30.5/60 = 51.5083. A
        /// south value is negated.
        /// </summary>
        public float Lat
        {
            get
            {
                // Zero means no position, and it is returned as zero without conversion.
                if(Latitude == 0.0f)
                {
                    return 0.0f;
                }

                string first_portion;
                string second_portion;
                float actual_lat;

                // Depends on float.ToString giving plain digits in the current culture.
                first_portion = Latitude.ToString().ElementAt(0).ToString() + Latitude.ToString().ElementAt(1).ToString();
                second_portion = "";

                for(int i = 2; i < Latitude.ToString().Length; i++)
                {
                    second_portion += Latitude.ToString()[i].ToString();
                }
                actual_lat = (Int32.Parse(first_portion) + (float.Parse(second_portion) / 60));

                if(NorthSouth=="S")
                {
                    actual_lat = -actual_lat;
                }
                return actual_lat;
            }
        }

        /// <summary>
        /// Turns a dddmm.mmmm longitude into signed decimal degrees. The number of degree digits
        /// depends on the length of the integer part: 5 digits take 3, 4 take 2, and anything else
        /// takes 1. For example, 12345.6 gives 123 + 45.6/60 = 123.76, and 530.25 gives 5 +
        /// 30.25/60 = 5.504. A west value is negated.
        /// </summary>
        public float Lon
        {
            get
            {
                if (Longitude == 0.0f)
                {
                    return 0.0f;
                }
                string[] pre_decimal = Longitude.ToString().Split('.');
                string first_portion;
                int j;
                string second_portion;
                float actual_lon;
                first_portion = "";

                if (pre_decimal[0].Length == 5)
                {
                    first_portion = first_portion + (Longitude.ToString().ElementAt(0).ToString() + Longitude.ToString().ElementAt(1).ToString() + Longitude.ToString().ElementAt(2).ToString());
                    j = 3;
                }
                else if (pre_decimal[0].Length == 4)
                {
                    j = 2;
                    first_portion = first_portion + (Longitude.ToString().ElementAt(0).ToString() + Longitude.ToString().ElementAt(1).ToString());
                }
                else
                {
                    first_portion = first_portion + Longitude.ToString().ElementAt(0).ToString();
                    j = 1;
                }


                second_portion = "";
                for (int i = j; i < Longitude.ToString().Length; i++)
                {
                    second_portion += Longitude.ToString()[i].ToString();
                }


                actual_lon = (Int32.Parse(first_portion) + (float.Parse(second_portion) / 60));

                if(EastWest=="W")
                {
                    actual_lon = -actual_lon;
                }
                return actual_lon;
            }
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
