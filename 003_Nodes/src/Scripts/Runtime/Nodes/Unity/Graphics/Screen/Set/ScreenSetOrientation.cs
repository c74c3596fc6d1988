using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenSetOrientation.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Set/Set Screen Orientation", "Sets the orientation of the screen.",
        UnityDocsFunction = "Screen-orientation")]
    internal sealed class ScreenSetOrientation : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Screen.orientation = orientation.GetValue();
            SetAsDone();
        }

        /// <summary>
        /// The screen orientation.
        /// </summary>
        [ScriptPort("orientation", "The screen orientation.")]
        private InputPort<ScreenOrientation> orientation = new InputPort<ScreenOrientation>();
    }
}
