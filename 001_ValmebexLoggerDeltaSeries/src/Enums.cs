using System;

namespace Valmebex.Logger.DeltaSeries
{
    public enum CommunicationMethod
    {
        Auto = 0,
        FTP = 1,
        SMS = 2,
        Local = 3
    }

    
    /// <summary>
    /// Values sit in the top two bits of a byte.
    /// </summary>
    public enum ChannelType
    {
        Digital = 0x00,
        Analogue = 0x40,
        Serial = 0x80
    }

    //  Bit flags to declare attributes of each AD channel incorporated into Delta
    [Flags]
    public enum AnalogueChannelCapability
    {
        MilliVolt = 1,
        Voltage = 2,
        Current = 4,
        /// <summary>
        /// 0x50 sets bit 4 and bit 6 rather than a single new flag, and None sets all low bits, so
        /// flag tests against these need care.
        /// </summary>
        InternalPressure = 0x50,
        None = 0xFF
    }

    
    public enum AnalogueSensorTypes : byte
    {
        NoSensor = 0,
        MilliVolts = 1,
        Voltage0To2 = 2,
        Voltage0To5 = 3,
        Voltage0To10 = 4,
        CurrentTransducer = 5
    }

    
    public enum DigitalSensorType : byte
    {
        None = 0,
        ForwardA = 1,
        ForwardAForwardB = 2,
        ForwardAReverseB = 3,
        BothAReverseB = 4,
        PulsesADirectionB = 5,
        PulsesAInverseB = 6
    }

    
    public enum DigitalChannelLayout
    {
        SingleUniDirectional = 0,
        SingleBiDirectional = 1,
        TwoUniDirectional = 2,
        SingleEventLogging = 3,
        DualEventLogging = 4,
        UniDirectionalandEventLogging = 5,
        None = 6,
    }

    public enum LoggedDataType
    { 
        Regular,
        ControlOutput,
    };

    public enum ControlOutputDataType
    { 
        Immediate,
        Quantity,
        Timed,
        EnterHighThreshold,
        EnterLowThreshold,
        ClearHighThreshold,
        ClearLowThreshold,
        Regular
    };

    
    public enum SerialSensorTypes : byte
    {
        /// <summary>
        /// Serial sensor codes start at 0x15.
        /// </summary>
        RainfallGuage = 0x15,
        ClampIndependent = 0x16,
        ClampSystem = 0x17,
        DopplerSensor = 0x18
    }

    
    public enum MessageTypeCode : int
    {
        None = 0,

        /// <summary>
        /// Generic 10 bit report
        /// </summary>
        Generic_10bit_report = 0xF2,

        /// <summary>
        /// Flow 10 bit report
        /// </summary>
        Flow_10bit_report = 0xF3,
        
        /// <summary>
        /// Compressed Flow/Pressure report
        /// </summary>
        Flow_Pres_Compressed_report = 0xFC
    };

    /// <summary>
    /// None is 0 and RisingEdge 1, FallingEdge 2, so both edges combine to 3.
    /// </summary>
    [Flags]
    public enum EventType
    {
        None,
        RisingEdge,
        FallingEdge
    };

    
    /// <summary>
    /// A and B edges use separate bits so they can be combined.
    /// </summary>
    [Flags]
    public enum DigitalEventType
    {
        None = 0x0,
        RisingEdgeA = 0x1,
        FallingEdgeA = 0x2,
        RisingEdgeB = 0x4,
        FallingEdgeB = 0x8
    };

    public enum SubChannel
    {
        A = 0,
        B = 1,
        None = 2
    }

    
    public enum ExtendedEventSensorType
    {
        Derived,
        CumulativePerEvent,
        ChangeOfStateIndependant,
        ChangeOfStateSystem
    }
    
    public enum Float21DataType
    {
        HexCharacters,
        ASCIICharacter
    }


    /// <summary>Profile parameter parsing
    /// </summary>
    public enum ProfileFlagType
    {
        /// <summary>fixed width profile
        /// </summary>
        FixedWidth,
        /// <summary>interval profile
        /// </summary>
        Profile,
        Envelope
    }

    
    public enum RateLoggingEnum
    {
        Cumulative,
        UnitsPerSecond,
        UnitsPerMinute,
        UnitsPerHour
    }
        
    
    public enum CommsStatus
    {
        Local,
        Remote
    }

    
	public enum ConfigState
	{
		Fresh,
		Associated
	}

    // This represents a datatype to help do error checking with numeric values 
    // passed to Logger.
    public interface ISignalResult
    {
        // If a value has not been registered, this attribute should return false
        bool IsRegistered { get; }

        // This value returns the actual signal value
        int SignalValue { get; }
    }

    
    public enum ErrorCode
    {   
        // Parser errors:
        NO_HASH = 1,
        /// <summary>
        /// Each following code increments from NO_HASH, so inserting one shifts all later values.
        /// </summary>
        NO_PARAMETERS,
        INVALID_VALUE,
        VALUE_OUT_OF_RANGE,
        WRONG_SEPARATOR,
        INVALID_DATE,
        INVALID_DESTINATION,
        INVALID_CHANNEL_NUMBER,
        INVALID_WORKING_DIRECTORY,
        FILE_OR_DIRECTORY_NOT_FOUND,
        FILE_DELETE_FAILED,
        INVALID_FILENAME,
        FILE_READ_LINE_FAILED,
        FILE_WRITE_FAILED,
        FAILED_TO_CREATE_DIRECTORY,
        FAILED_TO_REMOVE_DIRECTORY,
        INVALID_CHARACTER,
        UNRECOGNISED_COMMAND,
        COMMAND_TOO_LONG,
        CMD_ERR_MODEM_OFF,
        READ_CAL_FAILED,
        REQUIRES_USB,
        SCRIPT_IN_PROGRESS,
        TEST_IN_PROGRESS,
        /// <summary>
        /// Fixed at 255, independent of the run above.
        /// </summary>
        ERR_INTERNAL = 255
    };



   public interface IVersionLimited 
   {
        VersionInformation VersionInformation { get; }
   }

    /// <summary>
    /// Logging and messaging intervals. The values are the protocol codes written as numbers;
    /// InactiveChannel is the code a data header gives for a channel that does not log.
    /// </summary>
    public enum TimeInterval
    {
        OFF = 0,
        FIVE_MS,
        TEN_MS,
        TWENTY_MS,
        FIFTY_MS,
        ONE_HUNDRED_MS,
        TWO_HUNDRED_MS,
        FIVE_HUNDRED_MS,
        ONE_SEC,
        TWO_SEC,
        THREE_SEC,
        FIVE_SEC,
        TEN_SEC,
        FIFTEEN_SEC,
        TWENTY_SEC,
        THIRTY_SEC,
        ONE_MIN,
        TWO_MIN,
        THREE_MIN,
        FIVE_MIN,
        TEN_MIN,
        FIFTEEN_MIN,
        TWENTY_MIN,
        THIRTY_MIN,
        ONE_HOUR,
        TWO_HOUR,
        THREE_HOUR,
        FOUR_HOUR,
        SIX_HOUR,
        EIGHT_HOUR,
        TWELVE_HOUR,
        TWENTYFOUR_HOUR,
        InactiveChannel = 255
    }

    public enum CommissioningModeState
    { 
        OFF,
        ON,
        FREIGHTMODE
    }
}
