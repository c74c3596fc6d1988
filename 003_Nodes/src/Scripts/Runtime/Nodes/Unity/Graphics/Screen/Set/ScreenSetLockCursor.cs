using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetLockCursor.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen LockCursor", "Sets if the cursor is locked.",
        UnityDocsFunction = "Screen-lockCursor")]
    internal sealed class ScreenSetLockCursor : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            if (lockCursor.GetValue())
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.lockState = CursorLockMode.None;
            }
            SetAsDone();
        }

        /// <summary>
        /// If the cursor is locked.
        /// </summary>
        [ScriptPort("lockCursor", "If the cursor is locked.")]
        private InputPort<bool> lockCursor = new InputPort<bool>();
    }
}
