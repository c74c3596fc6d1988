/*
 * Start and stop operations with flags for started and connected state.
 */
namespace CytaZa
{
    interface IDebuggerServer
    {
        bool IsStarted { get; }
        bool IsConnected { get; }
        void Start();
        void Stop();
    }
}
