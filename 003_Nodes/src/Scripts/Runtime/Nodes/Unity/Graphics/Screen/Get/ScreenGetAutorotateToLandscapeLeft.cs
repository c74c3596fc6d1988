using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetAutorotateToLandscapeLeft.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen AutorotateToLandscapeLeft", "Gets if the screen can auto-rotate to landscape left.",
        UnityDocsFunction = "Screen-autorotateToLandscapeLeft")]
    internal sealed class ScreenGetAutorotateToLandscapeLeft : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.autorotateToLandscapeLeft;
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to landscape left.
        /// </summary>
        [ScriptPort("autorotateToLandscapeLeft", "If the screen can auto-rotate to landscape left.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
