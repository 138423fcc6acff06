/*
 * Reinterprets the byte as a LoggingFunctionEnum for both the current and the original value.
 * Change tracking stays in bytes while callers see enum values.
 */
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Exposes the byte as a logging function.
    /// </summary>
    public class FieldDataType : FieldUInt8
    {
        public virtual LoggingFunctionEnum Value
        {
            get { return (LoggingFunctionEnum)base.Value; }
            set { base.Value = (byte)value; }
        }

        public virtual LoggingFunctionEnum OriginalValue
        {
            get { return (LoggingFunctionEnum)base.OriginalValue; }
        }

    }
}
