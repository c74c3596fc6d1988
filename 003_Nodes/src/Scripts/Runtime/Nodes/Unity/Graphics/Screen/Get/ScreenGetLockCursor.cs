using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetLockCursor.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen LockCursor", "Gets if the cursor is locked.",
        UnityDocsFunction = "Screen-lockCursor")]
    internal sealed class ScreenGetLockCursor : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Cursor.lockState == CursorLockMode.Locked;
            SetAsDone();
        }

        /// <summary>
        /// If the cursor is locked.
        /// </summary>
        [ScriptPort("lockCursor", "If the cursor is locked.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
