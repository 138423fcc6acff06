/*
 * Parses the read-only "IDV" reply of live channel values and regroups it into per-channel
 * objects, raising change notifications for them. The constructor lays out 25 fields: eleven float
 * and units pairs at indices 0 to 21, then three Doppler floats at indices 22 to 24. OnParse
 * removes "NAN" text before the base parse, then splits the raw command again to see which
 * positions held text, and from those builds the digital and analogue lists out of the parsed
 * fields. VersionInformation limits the command to loggers at or above WASTE_WATER_VERSION.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{ 
    public class ImmediateDerivedValues : DeltaCommand, IVersionLimited, INotifyPropertyChanged
    {   
        
        /// <summary>
        /// The lists are cleared and refilled on each successful parse; the array properties return
        /// new copies made with ToArray.
        /// </summary>
        public List<AnalogueChannelValue> m_AnalogValues = new List<AnalogueChannelValue>();
        public AnalogueChannelValue[] AnalogueValues { get { return m_AnalogValues.ToArray(); } }
        public List<DigitalChannelValue> m_DigitalValues = new List<DigitalChannelValue>();
        public DigitalChannelValue[] DigitalValues { get { return m_DigitalValues.ToArray(); } }
        public FieldFloat DopplerVelocity { get { return (FieldFloat)Fields[22]; }}
        public FieldFloat DopplerTemperature { get { return (FieldFloat)Fields[23]; } }
        public FieldFloat DopplerFlow { get { return (FieldFloat)Fields[24]; } }
        public bool HasReceivedData { get; set; }
        public ImmediateDerivedValues()
            : base("IDV", "#", "d")
        {
            HasReceivedData = false;
            IsReadOnly = true;
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldFloat(0f));
            Fields.Add(new FieldFloat(0f));
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {   
            // The base parse sees empty positions where "NAN" was. String.Replace matches case, so
            // other spellings stay.
            string strTemp = strCommand.Replace("NAN", "");
            if (base.OnParse(strTemp, out error))
            {   
                // The split uses the raw command, not strTemp, so a position that held NAN is
                // non-empty here and counts as present, with whatever value the base parse left in
                // that field.
                string[] split = RemovePrefix(strCommand).Split(FieldDelimeter);
                // Digital channels 1 and 2 use indices 0 to 7; analogue channels 1 to 7 start at
                // index 8.
                SortDigitalValues(split, 2);
                SortAnalogueValues(split, 7);
                NotifyPropertyChanged("AnalogueValues");
                NotifyPropertyChanged("DigitalValues");
                // The assignment sets HasReceivedData to true and returns true.
                return HasReceivedData = true;
            }
            return false;
        }

        private void SortAnalogueValues(string[] split, int maxChannels)
        {   
            m_AnalogValues.Clear();
            for (int i = 0; i < maxChannels; ++i)
            {
                // Channel i+1 uses a value at ii and units at ii+1: channel 1 uses 8 and 9, and
                // channel 7 uses 20 and 21.
                int ii = i * 2 + 8;
                // split[ii] and Fields[ii] must refer to the same position, so split needs at
                // least 21 entries here.
                bool bExists = !String.IsNullOrEmpty(split[ii]);
                if (bExists)
                {
                    int iRealChannel = i + 1;
                    AnalogueChannelValue ch = new AnalogueChannelValue();
                    m_AnalogValues.Add(ch);
                    ch.ChannelIndex = iRealChannel;
                    ch.ValueExists = bExists;
                    ch.Value = (Fields[ii] as FieldFloat).Value;
                    ch.Units = (Fields[ii + 1] as FieldUnits).Value;
                }
            }

        }

        private void SortDigitalValues(string[] split, int maxChannels)
        {    
            m_DigitalValues.Clear();
            for (int i = 0; i < maxChannels; ++i)
            {   
                // Each digital channel takes four slots (value, units, sub-value, sub-units):
                // channel 1 uses 0 to 3 and channel 2 uses 4 to 7.
                int ii = i * 4;
                bool bExists = !String.IsNullOrEmpty(split[ii]);
                if (bExists)
                {
                    int iRealChannel = i + 1;
                    DigitalChannelValue ch = new DigitalChannelValue();
                    m_DigitalValues.Add(ch);
                    ch.ChannelIndex = iRealChannel;
                    ch.ValueExists = bExists;
                    ch.Value = (float)Fields[ii].Value;
                    // A sub-channel counts as present only if its position had text, but
                    // SubChannelValue and its units are copied either way.
                    ch.HasSubChannel = !String.IsNullOrEmpty(split[ii+2]);
                    ch.SubChannelValue = (float)Fields[ii + 2].Value;
                    ch.Units = (Fields[ii + 1] as FieldUnits).Value;
                    ch.SubChannelUnits = (Fields[ii + 3] as FieldUnits).Value;
                }
            }        
        }

        #region INotifyChanges
        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and the call does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    
        #region IVersionLimited Members

        public VersionInformation VersionInformation
        {
	        // Each read returns a new instance with only the minimum version set.
	        get { return new VersionInformation { MinVersion = DeltaLoggerConstants.WASTE_WATER_VERSION, HasMin = true}; }
        }
        #endregion
    }
}
