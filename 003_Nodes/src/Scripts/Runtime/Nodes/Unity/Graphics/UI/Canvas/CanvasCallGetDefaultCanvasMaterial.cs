/*
 * Fetches Unity's default canvas material on execution and publishes it on the Material output
 * port, then reports the action as finished. It needs no input and no Canvas instance.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasCallGetDefaultCanvasMaterial.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Canvas Get Default Canvas Material", "Returns the default material that can be used for rendering normal elements on the Canvas.",
        UnityDocsFunction = "Canvas.GetDefaultCanvasMaterial")]
    internal sealed class CanvasCallGetDefaultCanvasMaterial : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // The output is overwritten on every execution, so it always holds the result of the
            // latest call.
            result.Value = Canvas.GetDefaultCanvasMaterial();
            SetAsDone();
        }

        /// <summary>
        /// The return value.
        /// </summary>
        [ScriptPort("result", "The return value.")]
        private OutputPort<Material> result = new OutputPort<Material>();
    }
}
