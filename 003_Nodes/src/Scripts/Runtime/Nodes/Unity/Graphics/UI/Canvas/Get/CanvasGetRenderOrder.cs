using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetRenderOrder.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas RenderOrder", "Gets the render order from a Canvas.",
        UnityDocsFunction = "Canvas-renderOrder")]
    internal sealed class CanvasGetRenderOrder : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.renderOrder;
            }
            else
            {
                result.Value = 0;
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting render order from the Canvas.
        /// </summary>
        [ScriptPort("renderOrder", "The resulting render order from the Canvas.")]
        private OutputPort<int> result = new OutputPort<int>();
    }
}
