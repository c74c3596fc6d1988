using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Mouse Button", "Returns if a mouse button is being held down.", UnityDocsFunction = "Input.GetMouseButton")]
    internal sealed class InputGetMouseButtonScriptAction : BranchScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            if (Input.GetMouseButton((int)button.GetValue()))
            {
                ExecuteOnTrue();
            }
            else
            {
                ExecuteOnFalse();
            }
        }

        /// <summary>The mouse button.</summary>
        [ScriptPort("button", "The mouse button to check for.")]
        private InputPort<MouseButton> button = new InputPort<MouseButton>(MouseButton.Left);

        /// <summary>The possible mouse buttons.</summary>
        public enum MouseButton
        {
            /// <summary>The left button.</summary>
            Left,

            /// <summary>The right button.</summary>
            Right,

            /// <summary>The middle button.</summary>
            Middle
        }
    }
}
