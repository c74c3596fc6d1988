/*
 * Fetches the Material assigned to the CanvasRenderer on the input port and publishes it on the
 * result output port. The node then completes whether or not a renderer was supplied.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Gets the current Material assigned to the UIRenderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Get Material", "Gets the current Material assigned to the UIRenderer.", UnityDocsFunction = "CanvasRenderer.GetMaterial")]
    internal sealed class CanvasRendererCallGetMaterial : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            // Unity's overloaded equality also treats a destroyed renderer as null.
            if (canvasRenderer != null)
            {
                Material value = canvasRenderer.GetMaterial();
                result.Value = value;
            }
            else
            {
                // Null marks a missing or destroyed renderer. Because the output is written on
                // both branches, it always reflects the current run.
                result.Value = null;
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
        private OutputPort<Material> result = new OutputPort<Material>();
    }
}
