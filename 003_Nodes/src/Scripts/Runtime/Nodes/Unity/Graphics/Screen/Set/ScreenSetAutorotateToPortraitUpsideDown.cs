using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetAutorotateToPortraitUpsideDown.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen AutorotateToPortraitUpsideDown", "Sets if the screen can auto-rotate to portrait upside down.",
        UnityDocsFunction = "Screen-autorotateToPortraitUpsideDown")]
    internal sealed class ScreenSetAutorotateToPortraitUpsideDown : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.autorotateToPortraitUpsideDown = autorotateToPortraitUpsideDown.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to portrait upside down.
        /// </summary>
        [ScriptPort("autorotateToPortraitUpsideDown", "If the screen can auto-rotate to portrait upside down.")]
        private InputPort<bool> autorotateToPortraitUpsideDown = new InputPort<bool>();
    }
}
