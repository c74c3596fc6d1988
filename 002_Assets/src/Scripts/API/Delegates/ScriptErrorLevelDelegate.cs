/*
 * Two levels, Error and Warning; Error is the zero default.
 */
namespace CytaZa
{
    public enum ScriptErrorLevel { Error, Warning }
}
