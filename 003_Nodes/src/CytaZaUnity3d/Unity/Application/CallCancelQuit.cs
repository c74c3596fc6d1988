/*
 * Cancels nothing: when run, it only passes a message to LogError and then calls SetAsDone, so a
 * graph that uses it goes straight on.
 */
using System;

namespace CytaZa
{
    /// <summary>
    /// With the error flag set to true, any code that names this class fails to compile, though the
    /// class itself still builds.
    /// </summary>
    [Obsolete("This node will be removed soon, and should no longer be used. Refer to using the application quit events instead.", true)]
    [ScriptNode("Actions/Unity/Application/Application Cancel Quit", "Cancels a pending quit of the application.", UnityDocsFunction = "Application.CancelQuit")]
    sealed class ApplicationCallCancelQuit : ScriptAction
    {
        protected override void OnExecuted()
        {
            LogError("The 'ApplicationCallCancelQuit' action was executed, but has been deprecated.\nThis is now no longer doing anything.");
            SetAsDone();
        }
    }
}
