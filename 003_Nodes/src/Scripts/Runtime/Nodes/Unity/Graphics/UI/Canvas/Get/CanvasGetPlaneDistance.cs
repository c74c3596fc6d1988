using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetPlaneDistance.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas PlaneDistance", "Gets the plane distance from a Canvas.",
        UnityDocsFunction = "Canvas-planeDistance")]
    internal sealed class CanvasGetPlaneDistance : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.planeDistance;
            }
            else
            {
                result.Value = 0;
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting plane distance from the Canvas.
        /// </summary>
        [ScriptPort("planeDistance", "The resulting plane distance from the Canvas.")]
        private OutputPort<float> result = new OutputPort<float>();
    }
}
