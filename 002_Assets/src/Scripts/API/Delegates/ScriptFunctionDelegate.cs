/*
 * Declares a void callback type that takes a ScriptFunction.
 */
namespace CytaZa
{
    public delegate void ScriptFunctionDelegate(ScriptFunction func);
}
