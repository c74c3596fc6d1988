using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetAutorotateToLandscapeLeft.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen AutorotateToLandscapeLeft", "Sets if the screen can auto-rotate to landscape left.",
        UnityDocsFunction = "Screen-autorotateToLandscapeLeft")]
    internal sealed class ScreenSetAutorotateToLandscapeLeft : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.autorotateToLandscapeLeft = autorotateToLandscapeLeft.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to landscape left.
        /// </summary>
        [ScriptPort("autorotateToLandscapeLeft", "If the screen can auto-rotate to landscape left.")]
        private InputPort<bool> autorotateToLandscapeLeft = new InputPort<bool>();
    }
}
