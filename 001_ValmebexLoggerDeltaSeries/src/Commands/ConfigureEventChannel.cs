using System;
using DalleRex.CommonData;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    /// <summary>
    /// A command for configuration a single channel that has an event based sensor
    /// (like a rainfall sensor or Digital Pulse Radiometer register.
    /// <remarks>
    /// <para>Syntax:</para>
    /// <code>
    /// #CEC yyyy mm dd  hh mm ss  xxx  snd slsd dtin miex sdin cf ekey val units lgint mmi smi  <CR><LF>(from PC)
    /// @CEC yyyy mm dd  hh mm ss  xxx  snd slsd dtin miex sdin cf ekey val units lgint mmi smi  <CR><LF>(from DAT)
    /// </code>
    /// <para>Parameters:</para>
    /// <code>
    /// yyyy  = Year
    /// mm    = Month
    /// dd    = Day
    /// hh    = Hours
    /// mm    = Minutes
    /// ss    = Seconds
    /// xxx   = 1 byte index number of channel being configured
    /// snd   = Sensor Enable 0=disabled 1=enabled
    /// </code>
    /// </remarks>
    /// <seealso>IConfigRealTimeDataLogger.CCC</seealso>
    /// </summary>
    public class ConfigureEventChannel : ChannelIndexCommand, IVersionLimited
    {
        /// <summary>
        /// Enabled:
        /// Sensor enabled of disabled. Set to 0 to disable.
        /// </summary>
        /// <remarks>
        /// 0=disabled or 1=enabled
        /// </remarks>
        public FieldFlag Enabled
        {
            get { return Fields[0] as FieldFlag; }
        }

        /// <summary>
        /// Sensor Type:
        /// The sensors currently supported are listed in the SensorFlag.
        /// </summary>
        /// <remarks>
        /// 0=AUX_RAIN, 1=BECKMAN_ECKEL_RAIN, or 2=AIRMAR_RAIN
        /// </remarks>
        public FieldExtendedEventSensorType SensorType
        {
            get { return (FieldExtendedEventSensorType) Fields[1]; }
        }

        /// <summary>
        /// Release:
        /// Controls whether sensor messages are released to be sent.
        /// </summary>
        /// <remarks>
        /// 0=Not released or 1=Released
        /// </remarks>
        public FieldFlag MessagingEnabledFlag
        {
            get { return Fields[2] as FieldFlag; }
        }

        /// <summary>
        /// Input interval for rain sensor:
        /// In seconds, how often should the datalogger check the IO switch?
        /// </summary>
        /// <remarks>
        /// Minimum one second.
        /// Can not update faster than signal conditioner submodule refresh rate.
        /// Any faster and it will just be ignored (INPUT_INTERVAL_LIMITED).
        /// </remarks>
        /// <returns>
        /// (integer 1-255, 1 byte)
        /// </returns>
        public FieldTimeInterval LoggingInterval
        {
            get { return (FieldTimeInterval) Fields[3]; }
        }

        /// <summary>
        /// MinMaxSampleInterval
        /// </summary>
        public FieldTimeInterval MinMaxSampleInterval
        {
            get { return (FieldTimeInterval) Fields[4]; }
        }

        /// <summary>
        /// SMSDataInterval
        /// </summary>
        public FieldTimeInterval SMSDataInterval
        {
            get { return (FieldTimeInterval) Fields[5]; }
        }

        /// <summary>
        /// Calibration factor:
        /// The calibration factor for rainfall pulses (e.g. mm / pulse).
        /// </summary>
        /// <returns>
        /// In engineering units.
        /// </returns>
        public FieldFloat CalibrationFactor
        {
            get { return Fields[6] as FieldFloat; }
        }

        /// <summary>
        /// Rate logging enumerator:
        /// This selects the units for rain fall.
        /// </summary>
        public FieldRateLoggingEnum RateLoggingEnumerator
        {
            get { return Fields[7] as FieldRateLoggingEnum; }
        }

        /// <summary>
        /// SensorIndex
        /// </summary>
        public FieldUInt8 SensorIndex
        {
            get { return Fields[8] as FieldUInt8; }
        }

        /// <summary>
        /// SMSMessageType
        /// </summary>
        public FieldSMSMessageType SMSMessageType
        {
            get { return Fields[9] as FieldSMSMessageType; }
        }

        /// <summary>
        /// DataType
        /// </summary>
        public FieldLoggingFunctionEnum DataType
        {
            get { return Fields[10] as FieldLoggingFunctionEnum; }
        }

        /// <summary>
        /// PerEventUnits
        /// </summary>
        public FieldUnits PerEventUnits
        {
            get { return Fields[11] as FieldUnits; }
        }

        /// <summary>
        /// LoggingUnits
        /// </summary>
        public FieldUnits LoggingUnits
        {
            get { return Fields[12] as FieldUnits; }
        }

        /// <summary>
        /// Without a minimum version, this command applies only to loggers reporting at least the
        /// wastewater firmware version; older loggers are not sent it.
        /// </summary>
        private VersionInformation m_VersionInfo = new VersionInformation { HasMin = true, MinVersion = DeltaLoggerConstants.WASTE_WATER_VERSION };

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="index">The channel being configured. First channel = 1.</param>
        public ConfigureEventChannel(ChannelIndex index)
            : base("CEC", index)
        {
            // The order of these additions fixes the field positions the properties above index
            // into. Inserting or reordering a field shifts every later index, so the properties
            // must change too.
            Fields.Add(new FieldFlag()); // 0
            Fields.Add(new FieldExtendedEventSensorType()); // 1
            Fields.Add(new FieldFlag()); // 2
            // Fields 3 to 5 are all time intervals of the same type. Only their position tells
            // logging, min/max sampling and SMS data intervals apart.
            Fields.Add(new FieldTimeInterval()); // 3 LoggingInterval
            Fields.Add(new FieldTimeInterval()); // 4 MinMaxSampleInterval
            Fields.Add(new FieldTimeInterval()); // 5 SMSDataInterval
            Fields.Add(new FieldFloat()); // 6
            Fields.Add(new FieldRateLoggingEnum()); // 7
            Fields.Add(new FieldUInt8()); // 8
            // New instances default to the flow 10-bit report message type until a parsed value
            // overwrites it.
            Fields.Add(new FieldSMSMessageType(MessageTypeCode.Flow_10bit_report)); // 9
            Fields.Add(new FieldLoggingFunctionEnum()); // 10
            Fields.Add(new FieldUnits()); // 11
            Fields.Add(new FieldUnits()); // 12
        }

        #region IVersionLimited Members

        /// <summary>
        /// Returns the same instance on every call, so a caller that changes it changes the limit
        /// for this command.
        /// </summary>
        public VersionInformation VersionInformation
        {
            get { return m_VersionInfo; }
        }

        #endregion
    }
}
