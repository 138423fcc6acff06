/*
 * Describes the footer record that ends a data block. It uses the prefix "*" with empty send and
 * receive prefixes and holds nine fields, read by position: minimum time and value, maximum time
 * and value, a totaliser count and its units, internal and external battery voltage, and a signal
 * string. Each getter casts the field at a fixed index, so the constructor's add order must match
 * those indices.
 */
using System;
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;


namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class DataBlockFooter : DeltaCommand
    {   

        public DataBlockFooter()
            : base("*","","")
        {       
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.LongTime));
            Fields.Add(new FieldFloat());

            Fields.Add(new FieldLong());
            Fields.Add(new FieldTotaliserUnits(0));
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldString());
        }

        /// <summary>
        /// Only the TimeOfDay of the parsed field is returned, so the date part is dropped; MaxTime
        /// works the same way.
        /// </summary>
        public TimeSpan MinTime { get { return ((FieldDateTime)Fields[0]).Value.TimeOfDay; } }
        public Single MinValue { get { return ((FieldFloat)Fields[1]).Value; } }

        
        public TimeSpan MaxTime { get {return ((FieldDateTime)Fields[2]).Value.TimeOfDay; } }
        public Single MaxValue { get { return ((FieldFloat)Fields[3]).Value; } }

        public Int64 Totaliser { get { return ((FieldLong)Fields[4]).Value; } }
        public DataUnitsEnum TotalUnits { get { return (DataUnitsEnum)((FieldTotaliserUnits)Fields[5]).Value.Unit; } }
        public Single IntBatteryVoltage { get { return ((FieldFloat)Fields[6]).Value; } }
        public Single ExtBatteryVoltage { get { return ((FieldFloat)Fields[7]).Value; } }
        public string Signal { get { return ((FieldString)Fields[8]).Value; } }
    }
}
