using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetPixelRect.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas PixelRect", "Gets the pixel rect from a Canvas.",
        UnityDocsFunction = "Canvas-pixelRect")]
    internal sealed class CanvasGetPixelRect : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.pixelRect;
            }
            else
            {
                result.Value = new Rect(0, 0, 0, 0);
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting pixel rect from the Canvas.
        /// </summary>
        [ScriptPort("pixelRect", "The resulting pixel rect from the Canvas.")]
        private OutputPort<Rect> result = new OutputPort<Rect>();
    }
}
