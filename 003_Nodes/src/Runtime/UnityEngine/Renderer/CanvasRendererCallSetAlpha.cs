using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Set the alpha of the renderer. Will be multiplied with the UIVertex alpha and the Canvas alpha.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Set Alpha", "Set the alpha of the renderer. Will be multiplied with the UIVertex alpha and the Canvas alpha.", UnityDocsFunction = "CanvasRenderer.SetAlpha")]
    internal sealed class CanvasRendererCallSetAlpha : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            float alpha = this.alpha.GetValue();
            if (canvasRenderer != null)
            {
                canvasRenderer.SetAlpha(alpha);
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The alpha parameter.
        /// </summary>
        [ScriptPort("alpha", "The alpha parameter.")]
        private InputPort<float> alpha = new InputPort<float>();
    }
}
