using System;
using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Describes the capability of an analogue channel
    /// </summary>
    public class FieldAnalogChannelDescriptor : Field<AnalogueChannelCapability>
    {
        #region construction

        /// <summary>
        /// The value is set and then accepted, so a fresh descriptor reports no change yet still
        /// holds a defined value when written.
        /// </summary>
        public FieldAnalogChannelDescriptor() : base() 
        {   
            //Ensure a value is always assigned on construction so that duirng save the correct value is written despite not appearing to be editted.
            Value = AnalogueChannelCapability.InternalPressure;
            AcceptChanges();
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Determines if the channel is a generic channel that can be changed to support multiple sensor types
        /// </summary>
        public bool IsGeneric
        {
            // True when at least two of current, millivolt and voltage are supported.
            get
            {
                int intCount = 0;

                if (HasCurrent)
                    intCount++;

                if (HasMilliVolt)
                    intCount++;

                if (HasVoltage)
                    intCount++;

                return intCount > 1;
            }
        }

        /// <summary>
        /// Determines if the channel has a voltage indication
        /// </summary>
        public bool HasVoltage
        {
            get { return Convert.ToBoolean((Value & AnalogueChannelCapability.Voltage)) && (Value != AnalogueChannelCapability.None); }
        }

        /// <summary>
        /// Determines if the channel has a current indication
        /// </summary>
        public bool HasCurrent
        {
            get { return Convert.ToBoolean((Value & AnalogueChannelCapability.Current)) && (Value != AnalogueChannelCapability.None); }
        }

        /// <summary>
        /// Determines if the channel has a millivot indication
        /// </summary>
        public bool HasMilliVolt
        {
            // Internal pressure also counts as millivolt; None, which sets every bit, does not.
            get { return (Convert.ToBoolean((Value & AnalogueChannelCapability.MilliVolt)) || Convert.ToBoolean((Value & AnalogueChannelCapability.InternalPressure))) && (Value != AnalogueChannelCapability.None); }
        }

        /// <summary>
        /// Determines if the sensor is an internal pressure sensor
        /// </summary>
        public bool IsInternal
        {
            get { return Convert.ToBoolean((Value & AnalogueChannelCapability.InternalPressure)) && (Value != AnalogueChannelCapability.None); }
        }

        /// <summary>
        /// Determines if it is possible to enable the input
        /// </summary>
        public bool IsAvaliable
        {
            get { return Value != AnalogueChannelCapability.None; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// "P" in either case maps to internal pressure through its number. "0" maps to None
        /// without calling Enum.Parse. Anything Enum.Parse rejects returns false and leaves Value
        /// unchanged.
        /// </summary>
        protected override bool OnParse(string strField)
        {
            bool blnParsed = true;

            try
            {
                //Special case for internal pressure
                if (strField.ToUpper() == "P")
                    strField = ((int)AnalogueChannelCapability.InternalPressure).ToString();

                AnalogueChannelCapability tmpVal = AnalogueChannelCapability.None;

                if (strField != "0")
                    tmpVal = (AnalogueChannelCapability)Enum.Parse(typeof(AnalogueChannelCapability), strField);

                Value = tmpVal;
            }
            catch
            {
                blnParsed = false;
            }

            return blnParsed;
        }

        /// <summary>
        /// Internal pressure is written as "P" and None as "0", so both round-trip with the parse
        /// above; other values are written as their integer.
        /// </summary>
        protected override string OnToString()
        {
           //Special case for internal pressure
            string strValue = string.Empty;

            if (Value == AnalogueChannelCapability.InternalPressure)
                return "P";
            if (Value == AnalogueChannelCapability.None)
                return "0";
          
            strValue = ((int)Value).ToString();

            return strValue;
        }

        protected override bool OnHasChanges()
        {
            return Value != OriginalValue;
        }

        /// <summary>
        /// The derived capability flags depend on Value, so each one is announced whenever Value
        /// changes.
        /// </summary>
        protected override void OnValueChanged(object oldValue, object newValue, bool isParsing)
        {
            base.OnValueChanged(oldValue, newValue, isParsing);

            NotifyPropertyChanged("IsGeneric");
            NotifyPropertyChanged("HasVoltage");
            NotifyPropertyChanged("HasCurrent");
            NotifyPropertyChanged("HasMilliVolt");
            NotifyPropertyChanged("IsInternal");
        }

        #endregion

    }
}
