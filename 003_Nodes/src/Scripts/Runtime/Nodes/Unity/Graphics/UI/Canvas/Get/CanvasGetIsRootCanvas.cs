using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetIsRootCanvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas IsRootCanvas", "Gets the is root canvas from a Canvas.",
        UnityDocsFunction = "Canvas-isRootCanvas")]
    internal sealed class CanvasGetIsRootCanvas : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.isRootCanvas;
            }
            else
            {
                result.Value = false;
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting is root canvas from the Canvas.
        /// </summary>
        [ScriptPort("isRootCanvas", "The resulting is root canvas from the Canvas.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
