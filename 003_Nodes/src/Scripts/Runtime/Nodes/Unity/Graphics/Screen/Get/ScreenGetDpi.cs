using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node ScreenGetDpi.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/Screen/Get/Get Screen Dpi", "Gets the dpi from the screen.",
        UnityDocsFunction = "Screen-dpi")]
    internal sealed class ScreenGetDpi : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            result.Value = Screen.dpi;
            SetAsDone();
        }

        /// <summary>
        /// The dpi of the screen.
        /// </summary>
        [ScriptPort("dpi", "The dpi of the screen.")]
        private OutputPort<float> result = new OutputPort<float>();
    }
}
