/*
 * Reads the alpha of the CanvasRenderer on the input port, publishes it on the result output port,
 * and then completes the node.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Get the current alpha of the renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Get Alpha", "Get the current alpha of the renderer.", UnityDocsFunction = "CanvasRenderer.GetAlpha")]
    internal sealed class CanvasRendererCallGetAlpha : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            // A missing or destroyed renderer compares equal to null here, so GetAlpha is only
            // called on a live component.
            if (canvasRenderer != null)
            {
                float value = canvasRenderer.GetAlpha();
                result.Value = value;
            }
            else
            {
                // Writing 0 means the output is set on both branches, but a reader cannot tell
                // this case from a fully transparent renderer.
                result.Value = 0f;
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The return value.
        /// </summary>
        [ScriptPort("result", "The return value.")]
        private OutputPort<float> result = new OutputPort<float>();
    }
}
