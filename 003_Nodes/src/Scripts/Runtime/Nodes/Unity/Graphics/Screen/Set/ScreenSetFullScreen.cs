using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetFullScreen.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen FullScreen", "Sets full screen mode of the screen.",
        UnityDocsFunction = "Screen-fullScreen")]
    internal sealed class ScreenSetFullScreen : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.fullScreen = fullScreen.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If full screen mode is to be enabled.
        /// </summary>
        [ScriptPort("fullScreen", "If full screen mode is to be enabled.")]
        private InputPort<bool> fullScreen = new InputPort<bool>();
    }
}
