using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Exposes the byte as a logging function; both casts go through byte.
    /// </summary>
    public class FieldDataType : FieldUInt8
    {
        public virtual LoggingFunctionEnum Value
        {
            get { return (LoggingFunctionEnum)(byte)base.Value; }
            set { base.Value = (byte)value; }
        }

        public virtual LoggingFunctionEnum OriginalValue
        {
            get { return (LoggingFunctionEnum)(byte)base.OriginalValue; }
        }

    }
}
