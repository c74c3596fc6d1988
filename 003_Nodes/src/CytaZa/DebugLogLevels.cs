namespace CytaZa
{
    /// <summary>The log a Debug Print Log node writes to.</summary>
    public enum DebugLogLevels
    {
        Info,
        Warning,
        Error,
    }
}
