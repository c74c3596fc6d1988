using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the pixel perfect on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas PixelPerfect", "Sets the pixel perfect on a Canvas.", UnityDocsFunction = "Canvas-pixelPerfect")]
    internal sealed class CanvasSetPixelPerfect : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.pixelPerfect = pixelPerfect.GetValue();
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>
        /// The canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The pixel perfect setting.
        /// </summary>
        [ScriptPort("pixelPerfect", "The pixel perfect value to set for the Canvas.")]
        private InputPort<bool> pixelPerfect = new InputPort<bool>();
    }
}
