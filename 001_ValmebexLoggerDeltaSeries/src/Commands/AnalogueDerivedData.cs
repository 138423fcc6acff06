/*
 * Holds the derived-data settings for one numbered channel under the "ADD" prefix as seven fields.
 * Each property casts the field at a fixed index, and parsing and formatting are left entirely to
 * the base class.
 */
using Valmebex.Logger.DeltaSeries.Fields;
using System.ComponentModel;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AnalogueDerivedData : NumberedCommand, INotifyPropertyChanged
    {
        public AnalogueDerivedData(int channelnumber)
            : base("ADD", channelnumber)
        {
            // This order sets indices 0 to 6 used by the properties; the two flags sit at indices
            // 0 and 2, so swapping lines changes which flag each property returns.
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldDepthToFlowEnumeration());
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldUInt8());
            Fields.Add(new FieldSMSMessageType());
            Fields.Add(new FieldLoggingFunctionEnum());
            Fields.Add(new FieldUnits());
        }

        public FieldFlag DerivedDataCalculationEnabled
        {
            get
            {
                return (FieldFlag)Fields[0];
            }
        }

        public FieldDepthToFlowEnumeration DerivedDataType
        {
            get
            {
                return (FieldDepthToFlowEnumeration)Fields[1];
            }
        }

        public FieldFlag MessageEnabled
        {
            get
            {
                return (FieldFlag)Fields[2];
            }
        }

        public FieldUInt8 SensorIndex
        {
            get
            {
                return (FieldUInt8)Fields[3];
            }
        }

        public FieldSMSMessageType SMSMessageType
        {
            get
            {
                return (FieldSMSMessageType)Fields[4];
            }
        }

        public FieldLoggingFunctionEnum ChannnelDescription
        {
            get
            {
                return (FieldLoggingFunctionEnum)Fields[5];
            }
        }

        public FieldUnits UnitsEnum
        {
            get
            {
                return (FieldUnits)Fields[6];
            }
        }

        /// <summary>
        /// Both overrides only pass through to the base.
        /// </summary>
        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            return base.OnParse(strCommand, out error);
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
