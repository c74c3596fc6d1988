/*
 * Graph action node that, when executed, writes the material returned by
 * Canvas.GetDefaultCanvasMaterial to its result output port and then marks itself done.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasCallGetDefaultCanvasTextMaterial.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Canvas Get Default Canvas Text Material", "Returns the default material that can be used for rendering text elements on the Canvas.",
        UnityDocsFunction = "Canvas.GetDefaultCanvasTextMaterial")]
    internal sealed class CanvasCallGetDefaultCanvasTextMaterial : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // The call is static, so the node needs no Canvas input and overwrites the output on
            // every execution.
            result.Value = Canvas.GetDefaultCanvasMaterial();
            // Called after the assignment so the result port already holds the material once the
            // node is marked done.
            SetAsDone();
        }

        /// <summary>
        /// The return value.
        /// </summary>
        [ScriptPort("result", "The return value.")]
        private OutputPort<Material> result = new OutputPort<Material>();
    }
}
