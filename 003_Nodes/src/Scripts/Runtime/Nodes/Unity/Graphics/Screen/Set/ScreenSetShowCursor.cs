using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetShowCursor.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen ShowCursor", "Sets if the cursor is shown.",
        UnityDocsFunction = "Screen-showCursor")]
    internal sealed class ScreenSetShowCursor : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Cursor.visible = showCursor.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// If the cursor is shown.
        /// </summary>
        [ScriptPort("showCursor", "If the cursor is shown.")]
        private InputPort<bool> showCursor = new InputPort<bool>();
    }
}
