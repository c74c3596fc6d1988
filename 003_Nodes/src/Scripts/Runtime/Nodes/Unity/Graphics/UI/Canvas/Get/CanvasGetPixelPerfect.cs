using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetPixelPerfect.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas PixelPerfect", "Gets the pixel perfect from a Canvas.",
        UnityDocsFunction = "Canvas-pixelPerfect")]
    internal sealed class CanvasGetPixelPerfect : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.pixelPerfect;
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
        /// The resulting pixel perfect from the Canvas.
        /// </summary>
        [ScriptPort("pixelPerfect", "The resulting pixel perfect from the Canvas.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
