/*
 * Three log levels declared in order Info, Warning, Error; Info is value 0 and default.
 */
namespace CytaZa
{
    public enum DebugLogLevels
    {
        Info,
        Warning,
        Error
    }
}
