/*
 * Keeps a fixed table of totaliser units and looks entries up by index or by data unit. Each entry
 * has a numeric index, a data unit and the logging functions it applies to. The lookups search the
 * one static list that GetUnits also returns, while GetMetricUnits builds fresh copies of the
 * first two entries.
 */
using System;
using System.Collections.Generic;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class TotaliserUnits
    {
        public class TotaliserUnit
        {
            public int Index { get; private set; }
            public DataUnitsType Unit { get; private set; }
            public IEnumerable<LoggingFunctionEnum> DataTypes { get; private set; }

            internal TotaliserUnit(int index, DataUnitsType dataunit, IEnumerable<LoggingFunctionEnum> dataTypes)
            {
                this.DataTypes = dataTypes;
                this.Index = index;
                this.Unit = dataunit;
            }

            public override string ToString()
            {
                return Unit.ToString();
            }

            /// <summary>
            /// Equality compares only the data unit, so an entry from GetMetricUnits equals the
            /// matching table entry even though it is a separate object.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is TotaliserUnit && ((TotaliserUnit)obj).Unit.DataUnitsEnum == this.Unit.DataUnitsEnum;
            }
        }

        /// <summary>
        /// Indexes run from 0 to 4 and from 7 to 10, so 5 and 6 have no entry; singular unit names
        /// go with TOTALISER and FLOW, and plural names go with the DIGITAL functions.
        /// </summary>
        private static List<TotaliserUnit> totaliserUnits = new List<TotaliserUnit>()
		{
			new TotaliserUnit(0, new DataUnitsType(DataUnitsEnum.CUBIC_METRE), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }),
			new TotaliserUnit(1, new DataUnitsType(DataUnitsEnum.LITRE), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }),
			new TotaliserUnit(2, new DataUnitsType(DataUnitsEnum.IMPERIAL_GALLON), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }),
			new TotaliserUnit(3, new DataUnitsType(DataUnitsEnum.US_GALLON), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }),
			new TotaliserUnit(4, new DataUnitsType(DataUnitsEnum.FEET), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }),
			new TotaliserUnit(7, new DataUnitsType(DataUnitsEnum.CUBIC_METRES), new LoggingFunctionEnum[] { LoggingFunctionEnum.DIGITAL_TOTALISER, LoggingFunctionEnum.DIGITAL_FLOW }),
			new TotaliserUnit(8, new DataUnitsType(DataUnitsEnum.IMPERIAL_GALLONS), new LoggingFunctionEnum[] { LoggingFunctionEnum.DIGITAL_TOTALISER, LoggingFunctionEnum.DIGITAL_FLOW }),	
			new TotaliserUnit(9, new DataUnitsType(DataUnitsEnum.LITRES), new LoggingFunctionEnum[] { LoggingFunctionEnum.DIGITAL_TOTALISER, LoggingFunctionEnum.DIGITAL_FLOW }),
			new TotaliserUnit(10, new DataUnitsType(DataUnitsEnum.US_GALLONS), new LoggingFunctionEnum[] { LoggingFunctionEnum.DIGITAL_TOTALISER, LoggingFunctionEnum.DIGITAL_FLOW }),
		};

        /// <summary>
        /// Returns the shared list itself, so any change a caller makes to it alters later lookups.
        /// </summary>
        public static List<TotaliserUnit> GetUnits()
        {
            return totaliserUnits;
        }

        /// <summary>
        /// Returns null when no entry has the index, for example 5 or 6.
        /// </summary>
        public static TotaliserUnit GetUnitFromIndex(int index)
        {
			return totaliserUnits.Find(unit => unit.Index == index);
        }

        /// <summary>
        /// Returns the first entry whose unit matches, or null when none does.
        /// </summary>
        public static TotaliserUnit GetUnitFromDataUnit(DataUnitsEnum dataUnit)
        {
            return totaliserUnits.Find(unit => unit.Unit.DataUnitsEnum == dataUnit);
        }

        /// <summary>
        /// Each call builds new objects with the same values as the first two table entries.
        /// </summary>
        public static List<TotaliserUnit> GetMetricUnits()
        {
            List<TotaliserUnit> units = new List<TotaliserUnit>();
            units.Add(new TotaliserUnit(0, new DataUnitsType(DataUnitsEnum.CUBIC_METRE), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }));
            units.Add(new TotaliserUnit(1, new DataUnitsType(DataUnitsEnum.LITRE), new LoggingFunctionEnum[] { LoggingFunctionEnum.TOTALISER, LoggingFunctionEnum.FLOW }));
            return units;
        }
	}
}
