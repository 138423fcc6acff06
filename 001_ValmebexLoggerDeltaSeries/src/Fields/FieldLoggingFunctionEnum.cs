/*
 * Presents the byte as a LoggingFunctionEnum. The second constructor sets a starting value but,
 * unlike FieldUnits, does not call AcceptChanges.
 */
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldLoggingFunctionEnum : FieldUInt8
    {
        public LoggingFunctionEnum Value { get { return (LoggingFunctionEnum)base.Value; } set { base.Value = (byte)value; } }

        public FieldLoggingFunctionEnum()
            : base()
        {
        }

        public FieldLoggingFunctionEnum(LoggingFunctionEnum channelType)
            : base()
        {
            this.Value = channelType;
        }
    }
}
