/*
 * Reads the colour of the CanvasRenderer on the input port into the result output port. The node
 * completes on every path.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Get the current color of the renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Get Color", "Get the current color of the renderer.", UnityDocsFunction = "CanvasRenderer.GetColor")]
    internal sealed class CanvasRendererCallGetColor : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            // Only a live renderer is queried, because Unity's null check also catches destroyed
            // components.
            if (canvasRenderer != null)
            {
                Color value = canvasRenderer.GetColor();
                result.Value = value;
            }
            else
            {
                // The default Color is (0, 0, 0, 0), which is transparent black. A reader cannot
                // tell it from a renderer that was really set to that colour.
                result.Value = default;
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
        private OutputPort<Color> result = new OutputPort<Color>();
    }
}
