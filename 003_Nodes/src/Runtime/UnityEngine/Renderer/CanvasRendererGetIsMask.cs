using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns if the Canvas Renderer is a mask.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/Get/Get CanvasRenderer IsMask", "Returns if the Canvas Renderer is a mask.", UnityDocsFunction = "CanvasRenderer-isMask")]
    internal sealed class CanvasRendererGetIsMask : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            if (canvasRenderer != null)
            {
                result.Value = canvasRenderer.hasRectClipping;
            }
            else
            {
                result.Value = false;
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The resulting is mask from the Canvas Renderer.
        /// </summary>
        [ScriptPort("isMask", "The resulting is mask from the Canvas Renderer.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
