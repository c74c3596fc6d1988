/*
 * Single-method contract: implementers supply a parameterless BreakLoop with no result.
 */
namespace CytaZa
{
    public interface IScriptLoop
    {
        void BreakLoop();
    }
}
