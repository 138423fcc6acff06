using System;

namespace Valmebex.Logger.DeltaSeries {
    /// <summary> Contains general values that are relative to a DeltaSeriesLogger device.
    /// </summary>
    public class DeltaLoggerConstants {
        
        /// <summary> The logger family (protocol family) that defines the base command set. </summary>
        public const string LOGGER_FAMILY = "DeltaSeries";

        /// <summary> The character that the host uses to denote a command request. </summary>
        public const string COMMAND_SEND_CHAR = "#";

        /// <summary> The character that a logger uses to denote a command response. </summary>
        public const string COMMAND_RESPONSE_CHAR = "d";

        /// <summary> The time a command can take to be responded to before giving up. </summary>
        public static readonly TimeSpan COMMAND_TIMEOUT      = new TimeSpan(0, 0, 2);

        /// <summary> The first version the supports logging of waste water levels. </summary>
        public static readonly Version WASTE_WATER_VERSION      = new Version(3, 6);

        /// <summary> The first version that supports configurable high boost times. </summary>
        public static readonly Version HIGH_BOOST_TIME_VERSION  = new Version(3, 6);

        /// <summary>
        /// Version compares component by component, so 3.10 is above 3.6. Version 3.6.0 is also
        /// above 3.6, because an unset build number counts as lower than zero.
        /// </summary>
        public static readonly Version ADD_COMMAND_VERSION      = new Version(3, 6);

        /// <summary> The first version that supports the roaming number and roaming logger commands. </summary>
        public static readonly Version ROAMING_VERSION          = new Version(3, 3);
    }
}
