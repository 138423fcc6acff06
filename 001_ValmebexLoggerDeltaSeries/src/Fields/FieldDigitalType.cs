/*
 * Stores a digital input's configuration in one byte: the high four bits hold the event flags and
 * the low four hold the sensor type. The setters for events and sensor type update their backing
 * field and then rebuild the byte through SetValue. DigitalEventsA and DigitalEventsB map generic
 * rising and falling flags onto their own bits of the event value. Parsing reads a decimal byte
 * and splits it back into both enums before storing it.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Fields
{
    public class FieldDigitalType : Field<Byte>
    {
        #region Fields

        private DigitalSensorType m_digitalSensorType;
        private DigitalEventType m_digitalEvents;

        #endregion

        #region Properties

        public DigitalEventType DigitalEvents
        {
            get { return m_digitalEvents; }
            set { m_digitalEvents = value; SetValue(); }
        }

        public DigitalSensorType DigitalSensorType
        {
            get { return m_digitalSensorType; }
            set { m_digitalSensorType = value; SetValue(); }
        }

        /// <summary>
        /// Sensor types 0 and 1 allow events on A; only type 0 allows events on B.
        /// </summary>
        public bool CanUseEventsOnA
        {
            get { return (byte)m_digitalSensorType <= 1; }
        }

        public bool CanUseEventsOnB
        {
            get { return (byte)m_digitalSensorType < 1; }
        }

        public EventType DigitalEventsA
        {
            get 
            {
                EventType tmp = EventType.None;

                if ((m_digitalEvents & DigitalEventType.FallingEdgeA) == DigitalEventType.FallingEdgeA)
                    tmp |= EventType.FallingEdge;

                if ((m_digitalEvents & DigitalEventType.RisingEdgeA) == DigitalEventType.RisingEdgeA)
                    tmp |= EventType.RisingEdge;

                return tmp;
            
            }
            set 
            {
                DigitalEventType tmp = DigitalEventType.None;

                if ((value & EventType.FallingEdge) == EventType.FallingEdge)
                    tmp |= DigitalEventType.FallingEdgeA;

                if ((value & EventType.RisingEdge) == EventType.RisingEdge)
                    tmp |= DigitalEventType.RisingEdgeA;

                // Bits 2 and 3 of the events are kept and bits 0 and 1 are replaced by the new
                // flags; the B setter does the reverse with mask 3. Events of 10 (binary 1010)
                // with no new flags become 8.
                m_digitalEvents = (DigitalEventType)((byte)m_digitalEvents & 12) | (DigitalEventType)((byte)tmp);

                SetValue();
            
            }
        }

        public EventType DigitalEventsB
        {
            get
            {
                EventType tmp = EventType.None;

                if ((m_digitalEvents & DigitalEventType.FallingEdgeB) == DigitalEventType.FallingEdgeB)
                    tmp |= EventType.FallingEdge;

                if ((m_digitalEvents & DigitalEventType.RisingEdgeB) == DigitalEventType.RisingEdgeB)
                    tmp |= EventType.RisingEdge;

                return tmp;

            }
            set
            {
                DigitalEventType tmp = DigitalEventType.None;

                if ((value & EventType.FallingEdge) == EventType.FallingEdge)
                    tmp |= DigitalEventType.FallingEdgeB;

                if ((value & EventType.RisingEdge) == EventType.RisingEdge)
                    tmp |= DigitalEventType.RisingEdgeB;

                m_digitalEvents = (DigitalEventType)((byte)m_digitalEvents & 3) | (DigitalEventType)((byte)tmp);

                SetValue();
            }
        }
        
        #endregion

        #region Construction

        /// <summary>
        /// The byte starts at 0 and is accepted as the original, so a new field reports no changes.
        /// </summary>
        public FieldDigitalType()
            : base()
        {
            Value = 0;
            AcceptChanges();
        }

        #endregion

        #region Overrides

        void SetValue()
        {
            // Events 5 with sensor type 2 give 5 << 4 | 2 = 82. A sensor type above 15 spills into
            // the event bits. An events value above 15 pushes the shifted result past 255, and
            // Convert.ToByte then throws OverflowException.
            Value = Convert.ToByte((byte)m_digitalEvents << 4 | (byte)m_digitalSensorType);

            //Notify Events
            NotifyPropertyChanged("DigitalEvents");
            //Notify Events
            NotifyPropertyChanged("DigitalSensorType");
        }

        protected override bool OnParse(string strField)
        {
            bool blnParsed = true;

            try
            {
                // Only decimal text is accepted. Non-numeric text, or a number outside 0-255,
                // throws; the throw is caught and returned as a failed parse with nothing changed.
                // The enums are set before Value, so both already agree when Value is assigned.
                Byte bTmpVal = Convert.ToByte(strField, 10);

                SetEnumValues(bTmpVal);

                Value = bTmpVal;
            }
            catch
            {
                blnParsed = false;
            }

            return blnParsed;
        }

        private void SetEnumValues(byte bvalue)
        {
            // A byte of 82 splits into events 5 (82 & 240 = 80, shifted right by 4) and sensor
            // type 2. The backing fields are written directly rather than through the properties,
            // so SetValue does not rebuild the byte halfway through a parse.
            m_digitalEvents = (DigitalEventType)((bvalue & 240) >> 4);
            m_digitalSensorType = (DigitalSensorType)(bvalue & 15);
            //Notify Events
            NotifyPropertyChanged("DigitalEvents");
            //Notify Events
            NotifyPropertyChanged("DigitalSensorType");
        }

        protected override string OnToString()
        {
            string strValue = string.Empty;

            strValue = Value.ToString();

            return strValue;
        }

        protected override bool OnHasChanges()
        {
            return Value != OriginalValue;
        }

        #endregion
    }
}
