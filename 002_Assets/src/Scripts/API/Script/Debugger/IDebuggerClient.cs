/*
 * Pause and resume control, a paused flag, per-node breakpoint toggling, and callback
 * registration.
 */
namespace CytaZa
{
    interface IDebuggerClient
    {
        bool IsPaused { get; }
        void RegisterCallbacks(IDebuggerCallbacks callbacks);
        void Pause();
        void Resume();
        void SetBreakpoint(ScriptNode node, bool state);
    }
}
