using System;
using System.Collections.Generic;
using System.Linq;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    /// <summary>
    /// One profile is a fixed run of 24 values with no separators, each taking a fixed width that
    /// depends on the data type.
    /// </summary>
    public class AlarmProfile : ChannelIndexCommand
    {
        public event EventHandler<ProfileValueChangedEventArgs> ProfileValueChanged;

        private List<FieldNullableFloat21> m_ProfileValues = new List<FieldNullableFloat21>();
        public FieldNullableFloat21[] ProfileValues
        {
            get
            {
                return m_ProfileValues.ToArray();
            }
        }

        public int Number
        {
            get;
            private set;
        }

        Float21DataType m_DataType;
        /// <summary>
        /// The prefix is the profile code, then the number, then the channel index; an unknown
        /// profile type gives no code, only the number.
        /// </summary>
        public AlarmProfile(ProfileType profileType, int number, ChannelIndex channelIndex, Float21DataType dataType)
            : base(ProfileTypeToString(profileType) + number, channelIndex)
        {
            Number = number;
            m_DataType = dataType;

            // the length of the list changes depending on the frequency type for the channel, but the updt4 command is initiallised to be long version i.e. 24 per list
            for (int i = 0; i < 24; i++)
            {
                FieldNullableFloat21 profileValue = new FieldNullableFloat21(dataType);
                // Profile values are not queried one at a time; they are sent and read as a whole.
                profileValue.Priority = FieldPriority.AlwaysNeverQuery;
                profileValue.ValueChanged += AlarmProfile_ValueChanged;
                Fields.Add(profileValue);
                m_ProfileValues.Add(profileValue);
            }
            IsVolatile = false;
            NotifyPropertyChanged("ProfileValues");
        }

        static string ProfileTypeToString(ProfileType type)
        {
            switch (type)
            {
                case ProfileType.AlarmProfile:
                    return "AP";
                case ProfileType.HighEnvelopeProfile:
                    return "AEH";
                case ProfileType.LowEnvelopeProfile:
                    return "AEL";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reports the index of the changed value within Fields, which matches its position in
        /// ProfileValues because only these values are added.
        /// </summary>
        void AlarmProfile_ValueChanged(object sender, Fields.ValueChangedEventsArgs<Float21?> e)
        {
            if (ProfileValueChanged != null)
            {
                ProfileValueChanged(this, new ProfileValueChangedEventArgs(Fields.IndexOf(sender as FieldNullableFloat21), Convert.ToDouble(e.NewValue)));
            }
        }

        /// <summary>
        /// This method will return the number of chars that each field has depending on the data type
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public int GetCharsPerField(Float21DataType dataType)
        {
            // Any data type other than the two handled gives 0, which would make the division in
            // OnParse throw.
            int charsPerField = 0;
            switch (dataType)
            {
                case Float21DataType.HexCharacters:
                    charsPerField = 6;
                    break;
                case Float21DataType.ASCIICharacter:
                    charsPerField = 3;
                    break;
            }
            return charsPerField;
        }

        /// <summary>
        /// This method will split the string to fields, this will depend on the type of data
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string[] SplitToFields(string input)
        {
            int charsPerField = GetCharsPerField(m_DataType);
            List<string> fields = new List<string>();
            // Drops any trailing chunk shorter than a full field; for example, 20 hex characters
            // give 3 fields and 2 characters are ignored.
            for (int i = 0; i + charsPerField - 1 < input.Length; i = i + charsPerField)
            {
                fields.Add(input.Substring(i, charsPerField));
            }
            return fields.ToArray();
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            bool isParsed = true;
            error = new ValidCommandReport();
            if (StartsWith(strCommand))
            {
                string parameters = RemovePrefix(strCommand);
                //if the profile hasn't been set up there won't be a value here
                if (parameters.Length == 0) return false;
                
                // For example, 144 hex characters / 6 = 24 fields. A length that is not a whole
                // multiple is rounded down here and would still pass if the quotient is 24.
                int numberOfFields = parameters.Length / GetCharsPerField(m_DataType);
                if (numberOfFields != Fields.Count)
                {
                    error = new ParameterCountErrorReport(strCommand, this, numberOfFields, Fields.Count);
                    isParsed = false;
                }
                else
                {
                    string[] splitParameters = SplitToFields(parameters);
                    for (int i = 0; i < Fields.Count; i++)
                    {
                        if (!Fields[i].Parse(splitParameters[i]))
                        {
                            error = new InvalidParameterErrorReport(strCommand, this, i);
                            isParsed = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                error = new WrongPrefixErrorReport(strCommand, this);
                isParsed = false;
            }
            return isParsed;
        }


        /// <remarks>
        /// This override was put in to remove the comma that was being used as the seperator of the fields for this command (updt). This is no longer the case
        /// because the command is effectively split up into fields of six or 3 characters depending on the type of data. This means that there is a comma seperator per
        /// alarm time and not a comma for each field.
        /// </remarks>
        public override string ToString()
        {
            // Removes every comma in the output, including any a field value itself writes.
            return base.ToString().Replace(FieldDelimeter.ToString(), "");
        }


        public override string ToString(CommandFormat format)
        {
            return base.ToString(format).Replace(FieldDelimeter.ToString(), "");
        }
    }
}
