/*
 * Holds the site name, serial number, phone number and logger type for a new logger, raising
 * PropertyChanged after each property is stored so that subscribers can react to the change.
 */
using System.ComponentModel;

namespace Valmebex.Logger.DeltaSeries
{
    public class NewLoggerArguments : INotifyPropertyChanged
    {
        private string m_SiteName = string.Empty;
        private string m_SerialNumber = string.Empty;
        private string m_PhoneNumber = string.Empty;
        /// <summary>
        /// Starts as the first entry of LoggerType.AllTypes, so an instance made with the
        /// parameterless constructor already has a type selected.
        /// </summary>
        private LoggerType m_LoggerType = LoggerType.AllTypes[0];

        public string SiteName
        {
            get { return m_SiteName; }
            set
            {
                // The value is stored before the event fires, so handlers reading the property see
                // the new value, and the event fires even when the value has not changed.
                m_SiteName = value;
                if (PropertyChanged != null)
                {
                    // The name passed must match the property name exactly, so renaming a property
                    // without updating this string leaves listeners watching a name that never
                    // arrives.
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SiteName"));
                }
            }
        }
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set
            {
                m_SerialNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SerialNumber"));
                }
            }
        }
        public string PhoneNumber
        {
            get { return m_PhoneNumber; }
            set
            {
                m_PhoneNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PhoneNumber"));
                }
            }
        }

        public LoggerType LoggerType
        {
            get { return m_LoggerType; }
            set
            {
                m_LoggerType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("LoggerType"));
                }
            }
        }

        public NewLoggerArguments() { }
        /// <summary>
        /// Null arguments are stored as given and replace the empty-string defaults.
        /// </summary>
        public NewLoggerArguments(string sitename, string serialNumber, string phoneNumber, LoggerType loggerType)
        {
            // Assigning through the properties keeps every change on one path, and no events fire
            // here because nothing can have subscribed yet.
            SiteName = sitename;
            SerialNumber = serialNumber;
            PhoneNumber = phoneNumber;
            LoggerType = loggerType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
