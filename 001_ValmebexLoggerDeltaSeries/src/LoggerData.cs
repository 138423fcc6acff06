using System.ComponentModel;

using DalleRex.CommonData;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Represents the value of an analogue channel. /// </summary> 
    public class AnalogueChannelValue : ChannelValueBase { }

    /// <summary> Represents the value of a digital channel. /// </summary> 
    public class DigitalChannelValue : ChannelValueBase {

        // Sub channel fields
        private DataUnitsEnum m_SubUnits;
        /// <summary>
        /// This only has meaning when HasSubChannel is true, but nothing here ties the two
        /// together.
        /// </summary>
        private float m_SubChannelValue;
        private bool m_HasSubChannel = false;

        /// <summary> Gets or sets the units of the sub channel value.
        /// Valid for logging in percentages.
        /// </summary>
        public DataUnitsEnum SubChannelUnits {
            get { return m_SubUnits; }
            set {
                m_SubUnits = value;
                NotifyPropertyChanged("SubChannelUnits");
            }
        }

        /// <summary> Gets or sets the value of the sub channel.
        /// </summary>
        public float SubChannelValue {
            get { return m_SubChannelValue; }
            set {
                m_SubChannelValue = value;
                NotifyPropertyChanged("SubChannelValue");
            }
        }

        /// <summary>
        /// Starts false. Setting it leaves SubChannelValue and SubChannelUnits unchanged.
        /// </summary>
        public bool HasSubChannel {
            get { return m_HasSubChannel; }
            set {
                m_HasSubChannel = value;
                NotifyPropertyChanged("HasSubChannel");
            }
        }
    }
    /// <summary> Represents the value of a serial channel. /// </summary> 
    public class SerialChannelValue : ChannelValueBase { }


    /// <summary> Represents the data model of a logger value. /// </summary> 
    public abstract class ChannelValueBase : INotifyPropertyChanged {
        
        // Primary channel fields.
        private float m_Value;
        private DataUnitsEnum m_Units;
        private int m_ChannelIndex;
        /// <summary>
        /// The constructor overrides this initializer, so a new instance reports false until a
        /// caller sets it.
        /// </summary>
        private bool m_ValueExists = true;

        /// <summary> Gets or sets the value associated with this channel. /// </summary> 
        public float Value {
            get { return m_Value; }
            set {
                // Every setter raises PropertyChanged even when the value is unchanged.
                m_Value = value; NotifyPropertyChanged("Value");
            }
        }

        /// <summary> Gets or sets whether the logger returned a value for this channel. /// </summary> 
        public bool ValueExists {
            get { return m_ValueExists; }
            set {
                m_ValueExists = value; NotifyPropertyChanged("ValueExists");
            }
        }

        public int ChannelIndex {
            get { return m_ChannelIndex; }
            set {
                m_ChannelIndex = value;
                NotifyPropertyChanged("ChannelIndex");
            }
        }
        /// <summary> Gets or sets the units of the value associated with this channel. /// </summary> 
        public DataUnitsEnum Units {
            get { return m_Units; }
            set { m_Units = value; NotifyPropertyChanged("Units"); }
        }


        /// <summary>
        /// This runs before anyone can subscribe, so the PropertyChanged it raises reaches no
        /// handler.
        /// </summary>
        public ChannelValueBase() {
            ValueExists = false;
        }


        /// <summary> Alerts all attached event handlers that this property has changed. /// </summary> /// <param name="property">The property that changed.</param> 
        public void NotifyPropertyChanged(string property) {
            // Handlers run synchronously on the thread that called the setter.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary> The event raised by when a property changes. /// </summary> 
        public event PropertyChangedEventHandler PropertyChanged;
    }

}
