namespace Valmebex.Logger.DeltaSeries.Fields
{
    /// <summary>
    /// Checks a proposed value; the result is stored in FieldBase.IsValid.
    /// </summary>
    public delegate bool FieldValidationCallback(FieldBase field, FieldValidationArgs args);

    public enum FieldLockStatus
    {
        Unlocked,
        ParseOnly,
        Frozen
    }

    /// <summary>
    /// Decides when DeltaCommand.ToString writes a field.
    /// </summary>
    public enum FieldPriority
    {
        Normal = 0,
        ReadOnly,
        OnlyWhenChanged,
        Always,
        AlwaysNeverQuery
    }

    /// <summary>
    /// State of a signal strength test; each value is the character the logger sends.
    /// </summary>
    public enum SignalStatus
    {
        Waiting = 'W',
        Running = 'R',
        Finished = 'F',
        Aborted = 'A',
        ModemFailedRegistration = 'M',
        NoNetworkService = 'N',
        UnknownError = 'E'
    }

    /// <summary>
    /// Sensor wiring; each value is the character the logger sends.
    /// </summary>
    public enum WiringOptions
    {
        TwoWire = '2',
        ThreeWire = '3',
        FourWire = '4'
    }
}
