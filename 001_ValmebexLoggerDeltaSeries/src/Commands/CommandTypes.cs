namespace Valmebex.Logger.DeltaSeries.Commands
{
    /// <summary>
    /// How DeltaCommand.ToString writes a command's fields.
    /// </summary>
    public enum CommandFormat
    {
        Normal,
        Query,
        ChangesOnly,
        ForceAll,
        /// <summary> Reads the logger's current values, as Query does. </summary>
        Command
    }

    /// <summary>
    /// A command whose values live in a file on the logger.
    /// </summary>
    public interface IFileSystemCommand
    {
        string FilePath { get; }
    }

    public enum ProfileType
    {
        AlarmProfile,
        HighEnvelopeProfile,
        LowEnvelopeProfile
    }
}
