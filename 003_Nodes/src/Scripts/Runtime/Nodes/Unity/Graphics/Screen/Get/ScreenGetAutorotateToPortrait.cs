using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetAutorotateToPortrait.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen AutorotateToPortrait", "Gets if the screen can auto-rotate to portrait.",
        UnityDocsFunction = "Screen-autorotateToPortrait")]
    internal sealed class ScreenGetAutorotateToPortrait : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.autorotateToPortrait;
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to portrait.
        /// </summary>
        [ScriptPort("autorotateToPortrait", "If the screen can auto-rotate to portrait.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
