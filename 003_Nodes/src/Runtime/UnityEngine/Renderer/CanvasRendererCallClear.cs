/*
 * Wipes the cached geometry of the CanvasRenderer on the input port, then completes the node. If
 * no renderer is wired or resolved, the node still completes without doing anything.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Remove all cached vertices.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Clear", "Remove all cached vertices.", UnityDocsFunction = "CanvasRenderer.Clear")]
    internal sealed class CanvasRendererCallClear : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            // Unity's overloaded null check also skips a renderer that has been destroyed.
            if (canvasRenderer != null)
            {
                canvasRenderer.Clear();
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();
    }
}
