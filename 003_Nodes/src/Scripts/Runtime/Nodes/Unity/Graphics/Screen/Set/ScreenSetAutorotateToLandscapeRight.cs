using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetAutorotateToLandscapeRight.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen AutorotateToLandscapeRight", "Sets if the screen can auto-rotate to landscape right.",
        UnityDocsFunction = "Screen-autorotateToLandscapeRight")]
    internal sealed class ScreenSetAutorotateToLandscapeRight : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.autorotateToLandscapeRight = autorotateToLandscapeRight.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to landscape right.
        /// </summary>
        [ScriptPort("autorotateToLandscapeRight", "If the screen can auto-rotate to landscape right.")]
        private InputPort<bool> autorotateToLandscapeRight = new InputPort<bool>();
    }
}
