using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetAutorotateToPortraitUpsideDown.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen AutorotateToPortraitUpsideDown", "Gets if the screen can auto-rotate to portrait upside down.",
        UnityDocsFunction = "Screen-autorotateToPortraitUpsideDown")]
    internal sealed class ScreenGetAutorotateToPortraitUpsideDown : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.autorotateToPortraitUpsideDown;
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to portrait upside down.
        /// </summary>
        [ScriptPort("autorotateToPortraitUpsideDown", "If the screen can auto-rotate to portrait upside down.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
