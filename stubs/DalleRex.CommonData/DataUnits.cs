// Stand-in for the maker's DalleRex.CommonData library, which can't be had here: the unit and
// logging-function codes that the logger library uses, with a plain description of each unit and
// the units that measure the same quantity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalleRex.CommonData
{
    public enum DataUnitsEnum : byte
    {
        Null = 0,
        Millimeter,
        METRE,
        FEET,
        DISTANCE,
        LITRE,
        CUBIC_METRE,
        IMPERIAL_GALLON,
        US_GALLON,
        LITRES,
        CUBIC_METRES,
        IMPERIAL_GALLONS,
        US_GALLONS,
        Volume_L,
        l,
        LITRES_PER_MINUTE,
        CUBIC_METRES_PER_HOUR,
        IMPERIAL_GALLONS_PER_HOUR,
        US_GALLONS_PER_HOUR
    }

    public class DataUnitsType
    {
        // Each unit's description and the quantity it measures; units of one quantity convert.
        static readonly Dictionary<DataUnitsEnum, Tuple<string, string>> Units = new Dictionary<DataUnitsEnum, Tuple<string, string>>
        {
            { DataUnitsEnum.Null, Tuple.Create("", "") },
            { DataUnitsEnum.Millimeter, Tuple.Create("mm", "length") },
            { DataUnitsEnum.METRE, Tuple.Create("m", "length") },
            { DataUnitsEnum.FEET, Tuple.Create("ft", "length") },
            { DataUnitsEnum.DISTANCE, Tuple.Create("m/s", "velocity") },
            { DataUnitsEnum.LITRE, Tuple.Create("l", "volume") },
            { DataUnitsEnum.CUBIC_METRE, Tuple.Create("m3", "volume") },
            { DataUnitsEnum.IMPERIAL_GALLON, Tuple.Create("gal (UK)", "volume") },
            { DataUnitsEnum.US_GALLON, Tuple.Create("gal (US)", "volume") },
            { DataUnitsEnum.LITRES, Tuple.Create("litres", "volume") },
            { DataUnitsEnum.CUBIC_METRES, Tuple.Create("cubic metres", "volume") },
            { DataUnitsEnum.IMPERIAL_GALLONS, Tuple.Create("gallons (UK)", "volume") },
            { DataUnitsEnum.US_GALLONS, Tuple.Create("gallons (US)", "volume") },
            { DataUnitsEnum.Volume_L, Tuple.Create("litres", "volume") },
            { DataUnitsEnum.l, Tuple.Create("l/s", "flow") },
            { DataUnitsEnum.LITRES_PER_MINUTE, Tuple.Create("l/min", "flow") },
            { DataUnitsEnum.CUBIC_METRES_PER_HOUR, Tuple.Create("m3/h", "flow") },
            { DataUnitsEnum.IMPERIAL_GALLONS_PER_HOUR, Tuple.Create("gal (UK)/h", "flow") },
            { DataUnitsEnum.US_GALLONS_PER_HOUR, Tuple.Create("gal (US)/h", "flow") },
        };

        public DataUnitsType(DataUnitsEnum unit)
        {
            DataUnitsEnum = unit;
        }

        public DataUnitsEnum DataUnitsEnum { get; private set; }

        public string Description { get { return Units[DataUnitsEnum].Item1; } }

        /// <summary>This unit first, then the other units of the same quantity; none for Null.</summary>
        public DataUnitsType[] GetConvertableUnits()
        {
            string quantity = Units[DataUnitsEnum].Item2;
            if (quantity.Length == 0)
                return new DataUnitsType[0];
            return new[] { this }.Concat(Units.Where(u => u.Value.Item2 == quantity && u.Key != DataUnitsEnum)
                .Select(u => new DataUnitsType(u.Key))).ToArray();
        }

        public static implicit operator DataUnitsType(DataUnitsEnum unit) { return new DataUnitsType(unit); }
        public static implicit operator DataUnitsEnum(DataUnitsType unit) { return unit.DataUnitsEnum; }

        public override bool Equals(object obj) { return obj is DataUnitsType && ((DataUnitsType)obj).DataUnitsEnum == DataUnitsEnum; }
        public override int GetHashCode() { return DataUnitsEnum.GetHashCode(); }
        public override string ToString() { return Description; }
    }
}
