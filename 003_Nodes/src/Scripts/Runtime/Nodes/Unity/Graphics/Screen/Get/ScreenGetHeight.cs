using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetHeight.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen Height", "Gets the height of the screen.",
        UnityDocsFunction = "Screen-height")]
    internal sealed class ScreenGetHeight : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.height;
            SetAsDone();
        }

        /// <summary>
        /// The height of the screen.
        /// </summary>
        [ScriptPort("height", "The height of the screen.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
