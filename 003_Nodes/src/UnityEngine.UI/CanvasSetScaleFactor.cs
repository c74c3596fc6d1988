using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the scale factor on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas ScaleFactor", "Sets the scale factor on a Canvas.", UnityDocsFunction = "Canvas-scaleFactor")]
    internal sealed class CanvasSetScaleFactor : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.scaleFactor = scaleFactor.GetValue();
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
        /// The scale factor.
        /// </summary>
        [ScriptPort("scaleFactor", "The scale factor value to set for the Canvas.")]
        private InputPort<float> scaleFactor = new InputPort<float>();
    }
}
