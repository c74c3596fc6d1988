using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenCallSetResolution1.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Screen Set Resolution #2", "Switches the screen resolution.",
        UnityDocsFunction = "Screen.SetResolution")]
    internal sealed class ScreenCallSetResolution1 : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            int width = this.width.GetValue();
            int height = this.height.GetValue();
            bool fullscreen = this.fullscreen.GetValue();
            Screen.SetResolution(width, height, fullscreen);

            SetAsDone();
        }

        /// <summary>
        /// The width parameter.
        /// </summary>
        [ScriptPort("width", "The width parameter.")]
        private InputPort<int> width = new InputPort<int>();

        /// <summary>
        /// The height parameter.
        /// </summary>
        [ScriptPort("height", "The height parameter.")]
        private InputPort<int> height = new InputPort<int>();

        /// <summary>
        /// The fullscreen parameter.
        /// </summary>
        [ScriptPort("fullscreen", "The fullscreen parameter.")]
        private InputPort<bool> fullscreen = new InputPort<bool>();
    }
}
