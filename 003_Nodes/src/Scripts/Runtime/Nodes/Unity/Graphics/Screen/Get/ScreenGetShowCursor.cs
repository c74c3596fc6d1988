using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetShowCursor.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen ShowCursor", "Gets the cursor is shown.",
        UnityDocsFunction = "Screen-showCursor")]
    internal sealed class ScreenGetShowCursor : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Cursor.visible;
            SetAsDone();
        }

        /// <summary>
        /// If the cursor is shown.
        /// </summary>
        [ScriptPort("showCursor", "If the cursor is shown.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
