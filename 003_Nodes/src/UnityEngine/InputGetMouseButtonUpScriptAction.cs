using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Input/Input Get Mouse Button Up", "Returns if a mouse button was just released.", UnityDocsFunction = "Input.GetMouseButtonUp")]
    internal sealed class InputGetMouseButtonUpScriptAction : BranchScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // Do stuff
            if (Input.GetMouseButtonUp((int)button.GetValue()))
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
