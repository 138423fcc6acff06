using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Represents a logger type.
    /// </summary>
    public class LoggerType {

        #region Constants
        // Element Names
        private const string LOGGER_TYPE = "LoggerType";
        private const string ANALOGUE_CHANNEL = "AnalogueChannel";
        /// <summary>
        /// This constant and the next two are used as attributes of the LoggerType element, not as
        /// child elements.
        /// </summary>
        private const string DIGITAL_CHANNEL_COUNT = "DigitalChannelCount";
        private const string HAS_MODEM = "HasModem";
        /// <summary>
        /// Written on save, but ElementToLoggerType never reads it, so a loaded type has rating 0.
        /// </summary>
        private const string INTERNAL_RATING = "InternalTransducerRating";

        // Attriubte Names
        private const string TYPE_NAME = "Name";
        private const string HAS_SERIAL = "HasSerial";
        #endregion

        #region Persistance
        /// <summary>
        /// LoadTypes appends without clearing, so each call adds another copy of every type in the
        /// file.
        /// </summary>
        private static List<LoggerType> m_LoadedTypes = new List<LoggerType>();

        private static string m_FilePath = string.Empty;


        // Load from a file
        private static void LoadTypes() {
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs and external entities named in the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(m_FilePath);

            // GetElementsByTagName matches LoggerType elements at any depth, not only direct
            // children of the root.
            foreach (XmlNode node in doc.DocumentElement.GetElementsByTagName(LOGGER_TYPE)) {
                m_LoadedTypes.Add(ElementToLoggerType((XmlElement)node));
            }
        }

        /// <summary>
        /// Replaces the whole file with the given types. The directory is created first because
        /// XmlDocument.Save does not create it.
        /// </summary>
        private static void SaveTypes(LoggerType[] types) {
            if (!Directory.Exists(Path.GetDirectoryName(m_FilePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            }

            XmlDocument doc = new XmlDocument();
            // The root element is named "root", but LoadTypes reads DocumentElement whatever its
            // name.
            doc.AppendChild(doc.CreateElement("root"));

            foreach (LoggerType typ in types)
                doc.DocumentElement.AppendChild(LoggerTypeToElement(doc, typ));

            doc.Save(m_FilePath);
        }


        // Convert Element->Logger
        private static LoggerType ElementToLoggerType(XmlElement element) {
            string name = element.GetAttribute(TYPE_NAME);
            // A missing attribute comes back as an empty string, which int.Parse and bool.Parse
            // reject with FormatException.
            int digitals = int.Parse(element.GetAttribute(DIGITAL_CHANNEL_COUNT));
            bool modem = bool.Parse(element.GetAttribute(HAS_MODEM));
            List<AnalogueChannelCapability> analogues = new List<AnalogueChannelCapability>();
            bool serial = bool.Parse(element.GetAttribute(HAS_SERIAL));

            // The order of the child elements in the file becomes the channel order in the
            // resulting array.
            foreach (XmlElement child in element.GetElementsByTagName(ANALOGUE_CHANNEL)) {

                // Enum.Parse accepts what channel.ToString() wrote on save, whether names or a
                // number, so combined capabilities round-trip. The match is case-sensitive.
                AnalogueChannelCapability accp = (AnalogueChannelCapability)Enum.Parse(typeof(AnalogueChannelCapability), child.InnerText);
                analogues.Add(accp);
            }
            return new LoggerType(name, digitals, analogues.ToArray(), modem, serial);
        }

        // Convert Logger->Element
        private static XmlElement LoggerTypeToElement(XmlDocument doc, LoggerType type) {
            XmlElement element = doc.CreateElement(LOGGER_TYPE);
            // ToString returns m_Name, so this is the same name ElementToLoggerType reads back.
            element.SetAttribute(TYPE_NAME, type.ToString());
            element.SetAttribute(DIGITAL_CHANNEL_COUNT, type.DigitalChannelCount.ToString());
            element.SetAttribute(INTERNAL_RATING, type.m_InternalSensorRating.ToString());
            element.SetAttribute(HAS_MODEM, type.m_HasModem.ToString());
            element.SetAttribute(HAS_SERIAL, type.m_IsSerial.ToString());

            foreach (AnalogueChannelCapability channel in type.AnalogueChannels) {
                XmlElement achan = doc.CreateElement(ANALOGUE_CHANNEL);
                achan.InnerText = channel.ToString();
                element.AppendChild(achan);
            }

            return element;
        }
        #endregion

        #region Logger Type Generators

        private int m_DigitalChannelCount = 0;
        /// <summary>
        /// Null after the parameterless constructor, so callers iterating AnalogueChannels must
        /// allow for that.
        /// </summary>
        private AnalogueChannelCapability[] m_AnalogueChannels;

        private bool m_IsSerial = false;

        private double m_InternalSensorRating = 0;

        private string m_Name = "";
        /// <summary>
        /// Defaults to true, so a parameterless LoggerType reports a modem.
        /// </summary>
        private bool m_HasModem = true;

        /// <summary> Gets the list of found XiLog logger types. /// </summary> 
        public static LoggerType[] XiLogTypes {
            get {
                // A new array is built on each read, so changing it does not affect later reads.
                // Each analogue array entry is one channel, and capabilities OR-ed together share
                // that one entry. Example: "XiLog+ 9" has four Voltage channels, three Current
                // channels and 2 digital channels.
                return new LoggerType[]{
                    new LoggerType("XiLog+ 1F", 1, new AnalogueChannelCapability[]{}, true, false),
                    new LoggerType("XiLog+ 1P", 0, new AnalogueChannelCapability[]{AnalogueChannelCapability.InternalPressure}, true, false),
                    new LoggerType("XiLog+ 2", 1, new AnalogueChannelCapability[]{AnalogueChannelCapability.Current|AnalogueChannelCapability.Voltage|AnalogueChannelCapability.MilliVolt}, true, false),
                    new LoggerType("XiLog+ 2i", 1, new AnalogueChannelCapability[]{AnalogueChannelCapability.InternalPressure}, true, false),
                    new LoggerType("XiLog+ 3i", 1, new AnalogueChannelCapability[]{AnalogueChannelCapability.InternalPressure, AnalogueChannelCapability.InternalPressure}, true, false),
                    new LoggerType("XiLog+ 9", 2, new AnalogueChannelCapability[]{AnalogueChannelCapability.Voltage, AnalogueChannelCapability.Voltage, AnalogueChannelCapability.Voltage, AnalogueChannelCapability.Voltage, AnalogueChannelCapability.Current, AnalogueChannelCapability.Current, AnalogueChannelCapability.Current}, true, false),
                    new LoggerType("XiLog+ 2W", 0, new AnalogueChannelCapability[]{AnalogueChannelCapability.Current|AnalogueChannelCapability.Voltage|AnalogueChannelCapability.MilliVolt}, true, true)
                };
            }
        }

        /// <summary> Gets the list of found PrimeLog logger types. /// </summary> 
        static LoggerType[] PrimeLogTypes {
            get {
                // With no modifier this property is private, and only AllTypes exposes it. None of
                // the PrimeLog types has a modem or serial.
                return new LoggerType[]{
                     new LoggerType("PrimeLog+ 1F", 1, new AnalogueChannelCapability[]{}, false, false),
                    new LoggerType("PrimeLog+ 1P", 0, new AnalogueChannelCapability[]{AnalogueChannelCapability.InternalPressure}, false, false),
                    new LoggerType("PrimeLog+ 2", 1, new AnalogueChannelCapability[]{AnalogueChannelCapability.Current|AnalogueChannelCapability.Voltage|AnalogueChannelCapability.MilliVolt}, false, false),
                    new LoggerType("PrimeLog+ 2i", 1, new AnalogueChannelCapability[]{AnalogueChannelCapability.InternalPressure}, false, false),
                };
            }
        }

        /// <summary> Gets a list of all logger types (both XiLog and PrimeLog).</summary>
        public static LoggerType[] AllTypes { get { return XiLogTypes.Concat(PrimeLogTypes).ToArray(); } }

        #endregion

        /// <summary> Initializes a new instance of the LoggerType class with no name, digital channel count or analogue channels. /// </summary> 
        public LoggerType() { }
        /// <summary> Initializes a new instance of the LoggerType class with the specified name, digital channel count and analogue channel capabilities. /// </summary> /// <param name="name">The name of the logger type.</param> /// <param name="digitalChannelCount">The number of digital channels on the logger.</param> /// <param name="analogueChannels">The number of analogue channels and their capabilities on the logger.</param> 
        public LoggerType(string name, int digitalChannelCount, AnalogueChannelCapability[] analogueChannels, bool hasModem, bool isSerial) {
            // The array is stored as passed, not copied, so later changes to it show through
            // AnalogueChannels.
            m_Name = name;
            m_DigitalChannelCount = digitalChannelCount;
            m_AnalogueChannels = analogueChannels;

            m_HasModem = hasModem;

            // This has no public getter. It leaves the class only through the HasSerial attribute
            // written on save.
            m_IsSerial = isSerial;
        }

        /// <summary> Gets the name of this logger type. /// </summary> 
        public String Name { get { return m_Name; } }
        /// <summary> Gets the number of digital channels on this logger type. /// </summary> 
        public int DigitalChannelCount { get { return m_DigitalChannelCount; } }
        /// <summary> Gets the analogue channels on this logger type. /// </summary> 
        public AnalogueChannelCapability[] AnalogueChannels { get { return m_AnalogueChannels; } }
        /// <summary> Gets whether this logger type has a modem. /// </summary> 
        public bool HasModem { get { return m_HasModem; } }

        /// <summary> Returns a string representation of this LoggerType otherwise known as the logger name. /// </summary> 
        public override string ToString() {
            return m_Name;
        }

        

    }




}
