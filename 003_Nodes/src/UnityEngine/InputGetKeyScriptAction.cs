/*
 * Branches on whether a key is held, passing the key port's value (default KeyCode.A) to Unity's
 * Input.GetKey.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Key", "Returns if a key is being held down.", UnityDocsFunction = "Input.GetKey")]
    internal sealed class InputGetKeyScriptAction : BranchScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            if (Input.GetKey(key.GetValue()))
            {
                // Taken in every frame the key stays down, including the frame it was first
                // pressed.
                ExecuteOnTrue();
            }
            else
            {
                // Reached in each frame the key is up.
                ExecuteOnFalse();
            }
        }

        /// <summary>The Key Code.</summary>
        [ScriptPort("key", "The key to check for.")]
        private InputPort<KeyCode> key = new InputPort<KeyCode>(KeyCode.A);
    }
}
