using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetFullScreen.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen FullScreen", "Gets the if full screen mode is enabled",
        UnityDocsFunction = "Screen-fullScreen")]
    internal sealed class ScreenGetFullScreen : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.fullScreen;
            SetAsDone();
        }

        /// <summary>
        /// If full screen mode is enabled.
        /// </summary>
        [ScriptPort("fullScreen", "If full screen mode is enabled.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
