// Stand-in for the maker's DalleRex.CommonData library, which can't be had here: what a channel
// logs, the default unit of each, the decoder's no-value marker and the event block types.
namespace DalleRex.CommonData
{
    public enum LoggingFunctionEnum : byte
    {
        Chlorine = 0,
        Colour,
        Conductivity,
        Depth,
        DissolvedOxygen,
        Flow,
        Height,
        pH,
        Pressure,
        Rainfall,
        REDOX,
        Temperature,
        Turbidity,
        Velocity,
        Volume,
        FLOW,
        TOTALISER,
        DIGITAL_FLOW,
        DIGITAL_TOTALISER,
        VELOCITY
    }

    public class LoggingFunctionType
    {
        readonly LoggingFunctionEnum m_Function;

        public LoggingFunctionType(LoggingFunctionEnum function)
        {
            m_Function = function;
        }

        public DataUnitsEnum GetDefaultUnits()
        {
            switch (m_Function)
            {
                case LoggingFunctionEnum.Rainfall:
                    return DataUnitsEnum.Millimeter;
                case LoggingFunctionEnum.Depth:
                case LoggingFunctionEnum.Height:
                    return DataUnitsEnum.METRE;
                case LoggingFunctionEnum.Flow:
                case LoggingFunctionEnum.FLOW:
                case LoggingFunctionEnum.DIGITAL_FLOW:
                    return DataUnitsEnum.l;
                case LoggingFunctionEnum.Volume:
                case LoggingFunctionEnum.TOTALISER:
                case LoggingFunctionEnum.DIGITAL_TOTALISER:
                    return DataUnitsEnum.CUBIC_METRE;
                case LoggingFunctionEnum.Velocity:
                case LoggingFunctionEnum.VELOCITY:
                    return DataUnitsEnum.DISTANCE;
                default:
                    return DataUnitsEnum.Null;
            }
        }
    }

    public static class LoggingFunction
    {
        /// <summary>Marks a logged value that holds no reading; apart from float.MaxValue.</summary>
        public const float NO_VALUE = float.MinValue;
    }

    public enum EventDataBlockTypes : byte
    {
        RainGauge = 0,
        Pump = 1,
        Overflow = 2
    }
}
