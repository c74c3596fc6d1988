/*
 * Reports the world-space, axis-aligned bounding box of the Renderer on the input port through the
 * bounds output port, then completes the node.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the bounds of a renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/Get Renderer Bounds", "Returns the bounds of a renderer.", UnityDocsFunction = "Renderer-bounds")]
    internal class RendererBoundsScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            Renderer renderer = this.renderer.GetValue();
            if (renderer != null)
            {
                result.Value = renderer.bounds;
            }
            else
            {
                // The default Bounds has a zero center and zero extents, which is the same as an
                // empty box at the origin. The missing-renderer case is therefore not flagged
                // separately.
                result.Value = default;
            }

            SetAsDone();
        }

        /// <summary>
        /// The renderer.
        /// </summary>
        [ScriptPort("renderer", "The renderer.")]
        private InputPort<Renderer> renderer = new InputPort<Renderer>();

        /// <summary>
        /// The renderer bounds.
        /// </summary>
        [ScriptPort("bounds", "The renderer bounds.")]
        private OutputPort<Bounds> result = new OutputPort<Bounds>();
    }
}
