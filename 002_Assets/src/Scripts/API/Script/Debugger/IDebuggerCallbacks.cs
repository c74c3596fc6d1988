/*
 * Notifications of a pause on a specific node and of pause-state changes.
 */
namespace CytaZa
{
    interface IDebuggerCallbacks
    {
        void OnPausedOnNode(ScriptNode node);
        void OnPauseChanged(bool isPaused);
    }
}
