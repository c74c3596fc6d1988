using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetAutorotateToPortrait.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen AutorotateToPortrait", "Sets if the screen can auto-rotate to portrait.",
        UnityDocsFunction = "Screen-autorotateToPortrait")]
    internal sealed class ScreenSetAutorotateToPortrait : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.autorotateToPortrait = autorotateToPortrait.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If the screen can auto-rotate to portrait.
        /// </summary>
        [ScriptPort("autorotateToPortrait", "If the screen can auto-rotate to portrait.")]
        private InputPort<bool> autorotateToPortrait = new InputPort<bool>();
    }
}
