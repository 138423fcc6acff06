/*
 * Takes the read-only "ISV" reply of current readings: four value/units pairs for serial channels
 * 1 to 4 in Fields 0 to 7, then logger battery volts, external battery volts and signal strength
 * at 8 to 10. After each successful parse, SortSerialValues rebuilds m_SerialValues from the
 * channels whose value text is present. PropertyChanged then fires for "SerialValues" and
 * HasReceivedData becomes true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    public class ImmediateSerialValues : DeltaCommand, INotifyPropertyChanged
    {
        /// <summary>
        /// List of up to 4 SerialChannelValues
        /// </summary>
        public List<SerialChannelValue> m_SerialValues = new List<SerialChannelValue>();

        /// <summary>
        /// Computed from m_SerialValues
        /// </summary>
        public SerialChannelValue[] SerialValues { get { return m_SerialValues.ToArray(); } }

        public FieldFloat LoggerBatteryVolts { get { return this.Fields[8] as FieldFloat; } }
        public FieldFloat ExternalBatteryVolts { get { return this.Fields[9] as FieldFloat; } }
        public FieldFloat SignalStrength { get { return this.Fields[10] as FieldFloat; } }

        /// <summary>
        /// Use this to determine the first time data is received and start querying for it.
        /// </summary>
        public bool HasReceivedData { get; set; }

        public ImmediateSerialValues(string strSendPrefix, string strReceivePrefix) : base("ISV", strSendPrefix, strReceivePrefix)
        {
            HasReceivedData = false;
            this.IsReadOnly = true;

            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldUnits());
            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldFloat(0));
            Fields.Add(new FieldFloat(0));
        }

        /// <summary>
        /// A parameter counts as present when it has at least one character.
        /// </summary>
        private bool CheckIfNotNull(string input) { return input.Length > 0; }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            // "NAN" text is removed only for the base parse, so those values come through empty.
            // The split below uses the original text, where NAN still counts as present.
            var x = strCommand.Replace("NAN", "");
            if (base.OnParse(x, out error))
            {
                string[] parameter = RemovePrefix(strCommand).Split(FieldDelimeter);

                SortSerialValues(parameter);
                NotifyPropertyChanged("SerialValues");
                //If we get here, the list of SerialChannelValues has been updated with the passed in values.
                HasReceivedData = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        
        private void SortSerialValues(string[] split)
        {
            // The list is rebuilt from scratch each time, so a channel missing from the latest
            // reply disappears from SerialValues.
            m_SerialValues.Clear();
            // Channel i reads its value text at split[i*2] and its data from fields i*2 and i*2+1.
            // With split starting "12.5,C,,", channel 1 is added with index 1 and channel 2 is
            // skipped. Indexes reach 6, so split needs at least seven entries.
            for (int i = 0; i < 4; i++)
            {
                int paramIndex = (i * 2);
                bool valueExists = CheckIfNotNull(split[paramIndex]);
                if (valueExists)
                {
                    int ChannelIndex = i + 1;
                    var newItem = new SerialChannelValue();
                    m_SerialValues.Add(newItem);
                    newItem.ChannelIndex = ChannelIndex;
                    newItem.ValueExists = valueExists;
                    newItem.Value = (this.Fields[paramIndex] as FieldFloat).Value;
                    newItem.Units = (this.Fields[paramIndex + 1] as FieldUnits).Value;
                }
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
