/*
 * Branches on whether a key was pressed this frame, passing the key port's value (default
 * KeyCode.A) to Unity's Input.GetKeyDown.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Key Down", "Returns if a key was just pressed.", UnityDocsFunction = "Input.GetKeyDown")]
    internal sealed class InputGetKeyDownScriptAction : BranchScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            if (Input.GetKeyDown(key.GetValue()))
            {
                // Taken only in the frame the key goes down; later frames of a held key go to the
                // false branch.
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
