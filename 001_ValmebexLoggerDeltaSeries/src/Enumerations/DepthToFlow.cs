namespace Valmebex.Logger.DeltaSeries.Enumerations
{
    /// <summary>
    /// How a derived channel turns depth into flow; the values are the byte codes of the ADD command.
    /// </summary>
    public enum DepthToFlow : byte
    {
        None = 0,
        Flume = 1,
        Weir = 2,
        Custom = 3
    }
}
