using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the world camera on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas WorldCamera", "Sets the world camera on a Canvas.", UnityDocsFunction = "Canvas-worldCamera")]
    internal sealed class CanvasSetWorldCamera : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.worldCamera = worldCamera.GetValue();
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
        /// The world camera value.
        /// </summary>
        [ScriptPort("worldCamera", "The world camera value to set for the Canvas.")]
        private InputPort<Camera> worldCamera = new InputPort<Camera>();
    }
}
