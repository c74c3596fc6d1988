using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetOrientation.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen Orientation", "Gets the orientation of the screen.",
        UnityDocsFunction = "Screen-orientation")]
    internal sealed class ScreenGetOrientation : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.orientation;
            SetAsDone();
        }

        /// <summary>
        /// The orientation of the screen.
        /// </summary>
        [ScriptPort("orientation", "The orientation of the screen.")]
        private OutputPort<ScreenOrientation> result = new OutputPort<ScreenOrientation>();
    }
}
