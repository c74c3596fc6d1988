/*
 * Two checks, each returning a bool and a message through an out parameter.
 */
namespace CytaZa
{
    public interface IErrorEvaluated
    {
        bool EvaluateErrors(out string errorText);
        bool EvaluateWarnings(out string errorText);
    }
}
