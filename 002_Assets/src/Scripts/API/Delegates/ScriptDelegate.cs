/*
 * Declares a void callback type that takes a Script.
 */
namespace CytaZa
{
    public delegate void ScriptDelegate(Script script);
}
