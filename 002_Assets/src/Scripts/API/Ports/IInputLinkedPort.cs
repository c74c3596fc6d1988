/*
 * Declares a contract with one parameterless void UpdateLinkedPort method.
 */
namespace CytaZa
{
    public interface IInputLinkedPort
    {
        void UpdateLinkedPort();
    }
}
