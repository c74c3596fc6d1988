using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Gets the world camera from a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas WorldCamera", "Gets the world camera from a Canvas.", UnityDocsFunction = "Canvas-worldCamera")]
    internal sealed class CanvasGetWorldCamera : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();

            // Get result
            if (canvasValue != null)
            {
                result.Value = canvasValue.worldCamera;
            }
            else
            {
                result.Value = null;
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
        /// The world camera of the Canvas.
        /// </summary>
        [ScriptPort("worldCamera", "The resulting world camera from the Canvas.")]
        private OutputPort<Camera> result = new OutputPort<Camera>();
    }
}
