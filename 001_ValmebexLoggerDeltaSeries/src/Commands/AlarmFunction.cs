/*
 * Models the ALM command for one channel as thirteen fields in a fixed order, and the typed
 * properties read those fields by index. The alarm width lives in one of two fields: Deadband for
 * fixed-width alarms, or ProfileAlarmWidth for profile and envelope alarms. DeadbandValue reads
 * and writes whichever field the profile flag selects and zeroes the other. ProfileWidthFlag turns
 * the width into a percentage: the stored number is a fraction, it is shown multiplied by 100, and
 * the limits become 0 to 100. Handlers on both flags move or rescale the width when a flag is set,
 * but not while a reply is being parsed.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class AlarmFunction : ChannelIndexCommand
    {
        #region Constants

        /// <summary>
        /// These limits apply while the width is a percentage, and the DEADBAND pair applies
        /// otherwise. ProfileWidthFlag_ValueChanged copies one pair or the other into the current
        /// limits.
        /// </summary>
        private static readonly float PERCENTAGE_MAX = 100f;
        private static readonly float PERCENTAGE_MIN = 0f;
        private static readonly float DEADBAND_MAX = 1000000f;
        private static readonly float DEADBAND_MIN = 0f;

        #endregion

        #region Fields

        /// <summary>
        /// These are the current clamp limits read by CoerceDeadBandValue. They start at the
        /// absolute limits and are swapped for the percentage ones when the percentage flag turns
        /// on.
        /// </summary>
        private float m_DeadbandMax = DEADBAND_MAX;
        private float m_DeadbandMin = DEADBAND_MIN;

        #endregion

        #region Properties

        /// <summary>
        /// Each typed property casts the entry at a fixed index of Fields, so the order of the
        /// Fields.Add calls in the constructor must match these indices.
        /// </summary>
        public FieldFlag Enabled
        {
            get { return (FieldFlag)Fields[0]; }
            set { Fields[0] = value; }
        }

        public FieldTimeInterval SampleInterval
        {
            get { return (FieldTimeInterval)Fields[1]; }
            set { Fields[1] = value; }
        }

        public FieldFloat HighThreshold
        {
            get { return (FieldFloat)Fields[2]; }
            set { Fields[2] = value; }
        }

        public FieldFloat LowThreshold
        {
            get { return (FieldFloat)Fields[3]; }
            set { Fields[3] = value; }
        }

        /// <summary>
        /// The setter is private. Callers change the width through DeadbandValue, which keeps this
        /// field and ProfileAlarmWidth consistent.
        /// </summary>
        public FieldFloat Deadband
        {
            get { return (FieldFloat)Fields[4]; }
            private set { Fields[4] = value; }
        }

        public FieldTimeInterval DebounceDelay
        {
            get { return (FieldTimeInterval)Fields[5]; }
            set { Fields[5] = value; }
        }

        public FieldMultiFlag HighAlarmEnableMask
        {
            get { return (FieldMultiFlag)Fields[6]; }
            set { Fields[6] = value; }
        }

        public FieldMultiFlag HighAlarmClearMask
        {
            get { return (FieldMultiFlag)Fields[7]; }
            set { Fields[7] = value; }
        }

        public FieldMultiFlag LowAlarmEnableMask
        {
            get { return (FieldMultiFlag)Fields[8]; }
            set { Fields[8] = value; }
        }

        public FieldMultiFlag LowAlarmClearMask
        {
            get { return (FieldMultiFlag)Fields[9]; }
            set { Fields[9] = value; }
        }

        public FieldProfileType ProfileAlarmFlag
        {
            get { return (FieldProfileType)Fields[10]; }
            set { Fields[10] = value; }
        }

        public FieldFloat ProfileAlarmWidth
        {
            get { return (FieldFloat)Fields[11]; }
            set { Fields[11] = value; }
        }

        /// <summary>
        /// The setter is private, but the getter still returns the field itself. Changing its Value
        /// raises ProfileWidthFlag_ValueChanged.
        /// </summary>
        public FieldFlag ProfileWidthFlag
        {
            get { return (FieldFlag)Fields[12]; }
            private set { Fields[12] = value; }
        }

        public float DeadbandMin
        {
            get { return m_DeadbandMin; }
            set { m_DeadbandMin = value; NotifyPropertyChanged("DeadbandMin"); }
        }

        public float DeadbandMax
        {
            get { return m_DeadbandMax; }
            set { m_DeadbandMax = value; NotifyPropertyChanged("DeadbandMax"); }
        }

        /// <summary>
        /// The getter takes the width from the field the profile flag selects. In percentage mode
        /// it multiplies the stored fraction by 100, so a stored 0.25 reads as 25.
        /// </summary>
        public float DeadbandValue
        {
            get
            {
                float deadband = 0f;

                switch (ProfileAlarmFlag.Value)
                {
                    case ProfileFlagType.Profile:
                    case ProfileFlagType.Envelope:
                        deadband = ProfileAlarmWidth.Value;
                        break;
                    default:
                        deadband = Deadband.Value;
                        break;
                }

                if (ProfileWidthFlag.Value.Value)
                    return deadband * 100f;

                return deadband;
            }
            // The input is clamped to the limits, then percentage input is divided by 100 before
            // storing, and the field not in use is zeroed so only one width is ever sent.
            set
            {
                float deadband = CoerceDeadBandValue(value);

                if (ProfileWidthFlag.Value.Value)
                    deadband /= 100f;

                switch (ProfileAlarmFlag.Value)
                {
                    case ProfileFlagType.Profile:
                    case ProfileFlagType.Envelope:
                        ProfileAlarmWidth.Value = deadband;
                        Deadband.Value = 0f;
                        break;
                    default:
                        Deadband.Value = deadband;
                        ProfileAlarmWidth.Value = 0f;
                        break;
                }

                NotifyPropertyChanged("DeadbandValue");
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The order of these adds fixes each field's index, and it must match the indices the
        /// properties use. Each mask is a FieldMultiFlag holding three flags.
        /// </summary>
        public AlarmFunction(ChannelIndex channelIndex)
            : base("ALM", channelIndex)
        {
            Fields.Add(new FieldFlag());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldTimeInterval());
            Fields.Add(new FieldMultiFlag(3));
            Fields.Add(new FieldMultiFlag(3));
            Fields.Add(new FieldMultiFlag(3));
            Fields.Add(new FieldMultiFlag(3));
            Fields.Add(new FieldProfileType());
            Fields.Add(new FieldFloat());
            Fields.Add(new FieldFlag());

            // The handlers are attached only after every field exists, because they read and write
            // other fields.
            ProfileAlarmFlag.ValueChanged += ProfileAlarmFlag_ValueChanged;
            ProfileWidthFlag.ValueChanged += ProfileWidthFlag_ValueChanged;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The value is clamped to DeadbandMin..DeadbandMax only while the percentage flag is set;
        /// otherwise it comes back unchanged. With limits 0 to 100, 150 becomes 100 and -5 becomes
        /// 0.
        /// </summary>
        private float CoerceDeadBandValue(float val)
        {
            if (ProfileWidthFlag.Value.Value)
            {
                if (val > DeadbandMax)
                    return DeadbandMax;

                if (val < DeadbandMin)
                    return DeadbandMin;
            }

            return val;
        }

        /// <summary>
        /// Nothing happens while parsing, so a parsed reply keeps the width it carried. When the
        /// flag turns on, the width is rescaled while the wide limits still apply, and only then do
        /// the limits narrow to 0-100. When it turns off, the limits widen first and the width is
        /// rescaled afterwards. In both cases the clamp inside the setter does not cut the rescaled
        /// value. The final line clamps the result to the new limits.
        /// </summary>
        private void ProfileWidthFlag_ValueChanged(object sender, ValueChangedEventsArgs<bool?> e)
        {
            if (e.IsParsing)
                return;

            if (e.NewValue.Value)
            {
                DeadbandValue /= 100f;
                DeadbandMax = PERCENTAGE_MAX;
                DeadbandMin = PERCENTAGE_MIN;
            }
            else
            {
                DeadbandMax = DEADBAND_MAX;
                DeadbandMin = DEADBAND_MIN;
                DeadbandValue *= 100f;
            }

            DeadbandValue = CoerceDeadBandValue(DeadbandValue);
        }

        /// <summary>
        /// Moves the current width into the field the new mode uses and zeroes the other. A parsed
        /// reply carries both widths itself, so nothing is moved while parsing.
        /// </summary>
        private void ProfileAlarmFlag_ValueChanged(object sender, ValueChangedEventsArgs<ProfileFlagType> e)
        {
            if (e.IsParsing)
                return;

            switch (e.NewValue)
            {
                case ProfileFlagType.Profile:
                case ProfileFlagType.Envelope:
                    ProfileAlarmWidth.Value = Deadband.Value;
                    Deadband.Value = 0f;
                    break;
                default:
                    Deadband.Value = ProfileAlarmWidth.Value;
                    ProfileAlarmWidth.Value = 0f;
                    break;
            }

            // Raised so that bindings read the width again from the field now in use.
            NotifyPropertyChanged("DeadbandValue");
        }

        #endregion
    }
}
