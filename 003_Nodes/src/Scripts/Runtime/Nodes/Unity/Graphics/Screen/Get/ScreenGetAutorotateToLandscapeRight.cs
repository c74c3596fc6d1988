using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetAutorotateToLandscapeRight.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen AutorotateToLandscapeRight", "Gets if the screen can auto-rotate to landscape right.",
        UnityDocsFunction = "Screen-autorotateToLandscapeRight")]
    internal sealed class ScreenGetAutorotateToLandscapeRight : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.autorotateToLandscapeRight;
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to landscape right.
        /// </summary>
        [ScriptPort("autorotateToLandscapeRight", "If the screen can auto-rotate to landscape right.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
