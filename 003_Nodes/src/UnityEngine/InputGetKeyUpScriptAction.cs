/*
 * Branches on whether a key was released this frame, passing the key port's value (default
 * KeyCode.A) to Unity's Input.GetKeyUp.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Key Up", "Returns if a key was just released.", UnityDocsFunction = "Input.GetKeyUp")]
    internal sealed class InputGetKeyUpScriptAction : BranchScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            if (Input.GetKeyUp(key.GetValue()))
            {
                // Taken only in the single frame the key is let go, not while it stays up or held.
                ExecuteOnTrue();
            }
            else
            {
                ExecuteOnFalse();
            }
        }

        /// <summary>The Key Code.</summary>
        [ScriptPort("key", "The key to check for.")]
        private InputPort<KeyCode> key = new InputPort<KeyCode>(KeyCode.A);
    }
}
