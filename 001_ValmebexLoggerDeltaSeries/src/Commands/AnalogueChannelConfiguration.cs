/*
 * Describes one analogue channel's configuration as nineteen fields built on the "ACC" prefix and
 * the channel number, with each property returning the field at a fixed index. The constructor
 * adds the fields in index order, sets the channel description to rainfall, and only then
 * subscribes to description changes. From then on, each description change keeps the units field
 * among units compatible with the new description. CanSMSMessagesCompress reads five of these
 * fields to decide whether messages can be compressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AnalogueChannelConfiguration : ChannelConfigCommand
    {
        private bool m_IsEnabledChanging;

        public AnalogueChannelConfiguration(int channelnumber, string strSendPrefix = "#", string strReceivePrefix = "d")
            : base("ACC", channelnumber, strSendPrefix, strReceivePrefix)
        {
            // This order fixes the indices the properties below cast from; inserting or reordering
            // a field shifts every later property.
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldAnalogSensorType());
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldTimeInterval());

            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldTimeInterval());
            // User offset starts at float.MinValue, while the E0 parameter two fields later starts
            // at 0.
            Fields.Add(new FieldFloat(float.MinValue));
            Fields.Add(new FieldFloat());

            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldUInt8());//index of sensor
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Generic_10bit_report));
            Fields.Add(new FieldLoggingFunctionEnum());//channel description
            Fields.Add(new FieldUnits());//Units
            // The shadow-channel flag is read-only and starts false.
            Fields.Add(new FieldFlag(false) { Priority = FieldPriority.ReadOnly }); //ControllingChannel Flag

            // Set before the handler is attached, so this initial rainfall value does not trigger
            // the units adjustment.
            ChannelDescriptionEnum.Value = LoggingFunctionEnum.Rainfall;
            ChannelDescriptionEnum.PropertyChanged += ChannelDescriptionEnum_PropertyChanged;
        }

        public bool CanSMSMessagesCompress()
        {
            // All five conditions must hold: 15-minute SMS interval, rainfall description,
            // millimetre units, channel enabled and messaging enabled; any other combination
            // returns false.
            if (SMSDataInterval.Value == TimeInterval.FIFTEEN_MIN &&
                ChannelDescriptionEnum.Value == LoggingFunctionEnum.Rainfall &&
                UnitsEnum.Value == DataUnitsEnum.Millimeter)
            {
                if (Enabled.Value.Value)
                {
                    if (MessagingEnabled.Value.Value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        void ChannelDescriptionEnum_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception while looking up units is swallowed, leaving the units field as it
            // was.
            try
            {
                // Takes the default units of the newly chosen logging function and lists the units
                // those can be converted to.
                DataUnitsType[] units = new DataUnitsType(new LoggingFunctionType(ChannelDescriptionEnum.Value).GetDefaultUnits()).GetConvertableUnits();
                // Units change only when the current unit is not in that list and the list is not
                // empty; the first entry is then chosen, so with a list of [A, B] and a current
                // unit C, the unit becomes A.
                if (!((new List<DataUnitsType>(units)).Contains(UnitsEnum.Value)) && units.Length != 0)
                    UnitsEnum.Value = (DataUnitsEnum)units[0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The overrides and properties below map to field indices 0 through 18 in constructor
        /// order.
        /// </summary>
        public override FieldFlag Enabled
        {
            get
            {
                return (FieldFlag)Fields[0];
            }
        }

        public FieldAnalogSensorType SensorType
        {
            get
            {
                return (FieldAnalogSensorType)Fields[1];
            }
        }

        public FieldFlag SupplyPower
        {
            get
            {
                return (FieldFlag)Fields[2];
            }
        }

        public override FieldFlag MessagingEnabled
        {
            get
            {
                return (FieldFlag)Fields[3];
            }
        }

        public override FieldTimeInterval SampleInterval
        {
            get
            {
                return (FieldTimeInterval)Fields[4];
            }
        }

        public override FieldTimeInterval LogInterval
        {
            get
            {
                return (FieldTimeInterval)Fields[5];
            }
        }

        public override FieldTimeInterval MinMaxSampleInterval
        {
            get
            {
                return (FieldTimeInterval)Fields[6];
            }
        }

        public override FieldTimeInterval SMSDataInterval
        {
            get
            {
                return (FieldTimeInterval)Fields[7];
            }
        }

        public FieldFloat UserOffset
        {
            get
            {
                return (FieldFloat)Fields[8];
            }
        }

        public FieldFloat AutoCalOffset
        {
            get
            {
                return (FieldFloat)Fields[9];
            }
        }

        public FieldFloat ParameterE0
        {
            get
            {
                return (FieldFloat)Fields[10];
            }
        }

        public FieldFloat ParameterE1
        {
            get
            {
                return (FieldFloat)Fields[11];
            }
        }

        public FieldFloat ParameterP0
        {
            get
            {
                return (FieldFloat)Fields[12];
            }
        }

        public FieldFloat ParameterP1
        {
            get
            {
                return (FieldFloat)Fields[13];
            }
        }

        /// <summary>
        /// Specify the channel's sensor index, form the
        /// PSensor Configuration (sic) command to use as
        /// source data for this channel
        /// </summary>
        public FieldUInt8 SensorIndex
        {
            get
            {
                return (FieldUInt8)Fields[14];
            }
        }

        public override FieldSMSMessageType SMSMessageType
        {
            get
            {
                return (FieldSMSMessageType)Fields[15];
            }
        }

        public override FieldLoggingFunctionEnum ChannelDescriptionEnum
        {
            get
            {
                return (FieldLoggingFunctionEnum)Fields[16];
            }
        }

        public override FieldUnits UnitsEnum
        {
            get
            {
                return (FieldUnits)Fields[17];
            }
        }
        public override Valmebex.Logger.DeltaSeries.Fields.FieldFlag IsShadowChannel
        {
            get { return (FieldFlag)Fields[18]; }

        }

        /// <summary>
        /// Passes straight through to the base parser; no channel-specific checks are added.
        /// </summary>
        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            return base.OnParse(strCommand, out error);
        }

        /// <summary>
        /// Delegates unchanged to the base formatting.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
