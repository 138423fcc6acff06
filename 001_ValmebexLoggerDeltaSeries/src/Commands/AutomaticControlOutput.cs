/*
 * Describes one automatic control output as thirteen fields under the "ACO" prefix and an output
 * index. Both constructors call AddFields, which builds the fields in the order the properties
 * index into. Each property reads or replaces the field object at its index. The command also
 * carries version information with a minimum version of DeltaLoggerConstants.WASTE_WATER_VERSION.
 */
using System;
using Valmebex.Logger.DeltaSeries.Fields;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    [Serializable]
    public class AutomaticControlOutput : NumberedCommand, IVersionLimited
    {
        /// <summary>
        /// The parameterless form uses output index 0.
        /// </summary>
        public AutomaticControlOutput() : base("ACO", 0)
        {
            AddFields();
        }
        public AutomaticControlOutput(int outputIndex)
            : base("ACO", outputIndex)
        {
            AddFields();
        }

        /// <summary>
        /// Clearing first means a repeated call rebuilds the list instead of appending a second
        /// set, keeping indices 0 to 12 aligned with the properties.
        /// </summary>
        private void AddFields()
        {
            if (Fields.Count > 0)
            {
                Fields.Clear();
            }
            Fields.Add(new FieldFlag()); // Enabled
            Fields.Add(new FieldHex()); // TriggerReadingID
            Fields.Add(new FieldControlOutputEventGate()); // ControlOutputEventType
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.ShortTime)); // WindowStart
            Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.ShortTime)); // WindowEnd
            Fields.Add(new FieldTimeInterval()); // SampleInterval
            Fields.Add(new FieldFlag()); // Quantity Out flag
            Fields.Add(new FieldFloat()); // Quantity
            Fields.Add(new FieldFloat()); // High Threshold
            Fields.Add(new FieldFloat()); // Low Threshold
            Fields.Add(new FieldFloat()); // Deadband
            Fields.Add(new FieldTimeInterval()); // Debounce Delay
            Fields.Add(new FieldMultiFlag(4)); // Threshold Trigger Mask
        }


        public FieldFlag Enabled
        {
            get
            {
                return (FieldFlag)Fields[0];
            }
            set
            {
                // Setters replace the whole field object in the list, so any reference held to the
                // previous field no longer reflects the command's contents.
                Fields[0] = value;
            }
        }

        public FieldHex TriggerChannelID
        {
            get
            {
                return (FieldHex)Fields[1];
            }
            set
            {
                Fields[1] = value;
            }
        }

        public FieldControlOutputEventGate EventGate
        {
            get
            {
                return (FieldControlOutputEventGate)Fields[2];
            }
            set
            {
                Fields[2] = value;
            }
        }

        public FieldDateTime WindowStart
        {
            get
            {
                return (FieldDateTime)Fields[3];
            }
            set
            {
                Fields[3] = value;
            }
        }

        public FieldDateTime WindowEnd
        {
            get
            {
                return (FieldDateTime)Fields[4];
            }
            set
            {
                Fields[4] = value;
            }
        }

        public FieldTimeInterval SampleInterval
        {
            get
            {
                return (FieldTimeInterval)Fields[5];
            }
            set
            {
                Fields[5] = value;
            }
        }

        public FieldFlag QuanitityThresholdFlag
        {
            get
            {
                return (FieldFlag)Fields[6];
            }
            set
            {
                Fields[6] = value;
            }
        }

        public FieldFloat Quantity
        {
            get
            {
                return (FieldFloat)Fields[7];
            }
            set
            {
                Fields[7] = value;
            }
        }

        public FieldFloat HighThreshold
        {
            get
            {
                return (FieldFloat)Fields[8];
            }
            set
            {
                Fields[8] = value;
            }
        }

        public FieldFloat LowThreshold
        {
            get
            {
                return (FieldFloat)Fields[9];
            }
            set
            {
                Fields[9] = value;
            }
        }

        public FieldFloat Deadband
        {
            get
            {
                return (FieldFloat)Fields[10];
            }
            set
            {
                Fields[10] = value;
            }
        }

        public FieldTimeInterval DebounceDelay
        {
            get
            {
                return (FieldTimeInterval)Fields[11];
            }
            set
            {
                Fields[11] = value;
            }
        }

        public FieldMultiFlag ThresholdTriggerMask
        {
            get
            {
                return (FieldMultiFlag)Fields[12];
            }
            set
            {
                Fields[12] = value;
            }
        }

        /// <summary>
        /// Only a minimum is set; no maximum version is recorded here.
        /// </summary>
        VersionInformation m_VersionInfo = new VersionInformation 
        { 
            HasMin = true, 
            MinVersion = DeltaLoggerConstants.WASTE_WATER_VERSION 
        };

        /// <summary>
        /// Get-only; returns the same instance on every call.
        /// </summary>
        public VersionInformation VersionInformation
        {
            get
            {
                return m_VersionInfo;
            }
        }
    }
}
