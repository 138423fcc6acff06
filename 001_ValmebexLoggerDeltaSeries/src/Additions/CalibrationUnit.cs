/*
 * Defines a fixed catalogue of calibration choices for pulse-counting channels. Each choice pairs
 * a logged data unit with the unit one pulse represents, a logging function and a logging rate.
 * The constructor is private, so LitresPerPulseForFlow and AvaliableUnits hold every instance
 * there is, and callers pick one and read its properties. DisplayName is built once in the
 * constructor from a resource format string and the description of the per-pulse unit.
 */
using DalleRex.CommonData;
using System;

namespace Valmebex.Logger.DeltaSeries.Additions
{
    public class CalibrationUnit 
    {
        public String DisplayName { get; private set; }
        public DataUnitsEnum DataUnit { get; private set; }
        public DataUnitsEnum PerPulseUnits { get; private set; }
        public LoggingFunctionEnum DataType { get; private set; }
        public RateLoggingEnum RateOfLogging { get; private set; }

        private Func<decimal, decimal> m_Conversion;
        private Func<decimal, decimal> m_Inversion;

        /// <summary>
        /// DisplayName depends only on perPulseUnit, so entries that share a per-pulse unit, such
        /// as the LITRE flow and LITRE totaliser entries, show the same name.
        /// </summary>
        private CalibrationUnit(DataUnitsEnum dataUnit, DataUnitsEnum perPulseUnit, LoggingFunctionEnum dataType, RateLoggingEnum rateOfLogging, Func<decimal, decimal> conversion = null, Func<decimal, decimal> inversion = null) 
        {
            DataUnit = dataUnit;
            DataType = dataType;
            RateOfLogging = rateOfLogging;
            PerPulseUnits = perPulseUnit;
            DisplayName = String.Format(Resources.String_DigitalChanSetup_PerPulse,
                new DataUnitsType(perPulseUnit).Description);
        }

        /// <summary>
        /// Returns the value unchanged when no conversion delegate is held; Inverse below follows
        /// the same rule with m_Inversion.
        /// </summary>
        public decimal Convert(decimal value)
        {
            if (m_Conversion != null)
                return m_Conversion(value);
            else
                return value;
        }

        public decimal Inverse(decimal value)
        {
            if (m_Inversion != null)
                return m_Inversion(value);
            else
                return value;
        }

        /// <summary>
        /// Declared before AvaliableUnits because static field initialisers run in text order; if
        /// it came after the array, the array's first element would be read while it was still
        /// null.
        /// </summary>
        public static CalibrationUnit LitresPerPulseForFlow = new CalibrationUnit(DataUnitsEnum.LITRE,
                                                                                  DataUnitsEnum.LITRE,
                                                                                  LoggingFunctionEnum.FLOW,
                                                                                  RateLoggingEnum.UnitsPerSecond,
                                                                                  null,
                                                                                  null);
        /// <summary>
        /// Flow entries pair a per-time data unit with a volume per-pulse unit and a matching rate,
        /// for example LITRES_PER_MINUTE with LITRES and UnitsPerMinute, while totaliser entries
        /// use the same unit twice with Cumulative.
        /// </summary>
        public static CalibrationUnit[] AvaliableUnits = new CalibrationUnit[] 
		{
            LitresPerPulseForFlow,
			new CalibrationUnit(DataUnitsEnum.LITRE, DataUnitsEnum.LITRE, LoggingFunctionEnum.TOTALISER, RateLoggingEnum.Cumulative),
			new CalibrationUnit(DataUnitsEnum.CUBIC_METRE, DataUnitsEnum.CUBIC_METRE, LoggingFunctionEnum.TOTALISER, RateLoggingEnum.Cumulative),
            new CalibrationUnit(DataUnitsEnum.LITRES, DataUnitsEnum.LITRES, LoggingFunctionEnum.DIGITAL_TOTALISER, RateLoggingEnum.Cumulative),
			new CalibrationUnit(DataUnitsEnum.CUBIC_METRES, DataUnitsEnum.CUBIC_METRES, LoggingFunctionEnum.DIGITAL_TOTALISER, RateLoggingEnum.Cumulative),
			new CalibrationUnit(DataUnitsEnum.IMPERIAL_GALLONS, DataUnitsEnum.IMPERIAL_GALLONS, LoggingFunctionEnum.DIGITAL_TOTALISER, RateLoggingEnum.Cumulative),
			new CalibrationUnit(DataUnitsEnum.US_GALLONS, DataUnitsEnum.US_GALLONS, LoggingFunctionEnum.DIGITAL_TOTALISER, RateLoggingEnum.Cumulative),
			new CalibrationUnit(DataUnitsEnum.LITRES_PER_MINUTE, DataUnitsEnum.LITRES, LoggingFunctionEnum.DIGITAL_FLOW, RateLoggingEnum.UnitsPerMinute),
			new CalibrationUnit(DataUnitsEnum.CUBIC_METRES_PER_HOUR, DataUnitsEnum.CUBIC_METRES, LoggingFunctionEnum.DIGITAL_FLOW, RateLoggingEnum.UnitsPerHour),
			new CalibrationUnit(DataUnitsEnum.IMPERIAL_GALLONS_PER_HOUR, DataUnitsEnum.IMPERIAL_GALLONS, LoggingFunctionEnum.DIGITAL_FLOW, RateLoggingEnum.UnitsPerHour),
			new CalibrationUnit(DataUnitsEnum.US_GALLONS_PER_HOUR, DataUnitsEnum.US_GALLONS, LoggingFunctionEnum.DIGITAL_FLOW, RateLoggingEnum.UnitsPerHour),
            new CalibrationUnit(DataUnitsEnum.DISTANCE, DataUnitsEnum.METRE, LoggingFunctionEnum.VELOCITY, RateLoggingEnum.UnitsPerSecond)
		};
    }
}
