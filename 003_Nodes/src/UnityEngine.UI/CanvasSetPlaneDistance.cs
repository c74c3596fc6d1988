using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the plane distance on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas PlaneDistance", "Sets the plane distance on a Canvas.", UnityDocsFunction = "Canvas-planeDistance")]
    internal sealed class CanvasSetPlaneDistance : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.planeDistance = planeDistance.GetValue();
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
        /// The plane distance value.
        /// </summary>
        [ScriptPort("planeDistance", "The plane distance value to set for the Canvas.")]
        private InputPort<float> planeDistance = new InputPort<float>();
    }
}
