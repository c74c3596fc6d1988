using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the render mode on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas RenderMode", "Sets the render mode on a Canvas.", UnityDocsFunction = "Canvas-renderMode")]
    internal sealed class CanvasSetRenderMode : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.renderMode = renderMode.GetValue();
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
        /// The render mode.
        /// </summary>
        [ScriptPort("renderMode", "The render mode value to set for the Canvas.")]
        private InputPort<RenderMode> renderMode = new InputPort<RenderMode>();
    }
}
