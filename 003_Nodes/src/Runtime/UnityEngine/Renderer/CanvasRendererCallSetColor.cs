using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Set the color of the renderer. Will be multiplied with the UIVertex color and the Canvas color.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Set Color", "Set the color of the renderer. Will be multiplied with the UIVertex color and the Canvas color.", UnityDocsFunction = "CanvasRenderer.SetColor")]
    internal sealed class CanvasRendererCallSetColor : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            Color color = this.color.GetValue();
            if (canvasRenderer != null)
            {
                canvasRenderer.SetColor(color);
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The color parameter.
        /// </summary>
        [ScriptPort("color", "The color parameter.")]
        private InputPort<Color> color = new InputPort<Color>();
    }
}
