using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetWidth.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen Width", "Gets the width of the screen.",
        UnityDocsFunction = "Screen-width")]
    internal sealed class ScreenGetWidth : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.width;
            SetAsDone();
        }

        /// <summary>
        /// The width of the screen.
        /// </summary>
        [ScriptPort("width", "The width of the screen.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
