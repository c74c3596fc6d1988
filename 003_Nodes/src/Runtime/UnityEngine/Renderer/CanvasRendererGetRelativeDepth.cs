using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the relative depth of a Canvas Renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/Get/Get CanvasRenderer RelativeDepth", "Returns the relative depth of a Canvas Renderer.", UnityDocsFunction = "CanvasRenderer-relativeDepth")]
    internal sealed class CanvasRendererGetRelativeDepth : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            if (canvasRenderer != null)
            {
                result.Value = canvasRenderer.relativeDepth;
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
        /// The resulting relative depth from the Canvas Renderer.
        /// </summary>
        [ScriptPort("relativeDepth", "The resulting relative depth from the Canvas Renderer.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
