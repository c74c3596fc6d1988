using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the absolute depth of a Canvas Renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/Get/Get CanvasRenderer AbsoluteDepth", "Returns the absolute depth of a Canvas Renderer.", UnityDocsFunction = "CanvasRenderer-absoluteDepth")]
    internal sealed class CanvasRendererGetAbsoluteDepth : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            if (canvasRenderer != null)
            {
                result.Value = canvasRenderer.absoluteDepth;
            }
            else
            {
                result.Value = 0;
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The resulting absolute depth from the Canvas Renderer.
        /// </summary>
        [ScriptPort("absoluteDepth", "The resulting absolute depth from the Canvas Renderer.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
