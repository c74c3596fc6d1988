using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetRenderMode.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas RenderMode", "Gets the render mode from a Canvas.",
        UnityDocsFunction = "Canvas-renderMode")]
    internal sealed class CanvasGetRenderMode : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.renderMode;
            }
            else
            {
                result.Value = RenderMode.ScreenSpaceOverlay;
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting render mode from the Canvas.
        /// </summary>
        [ScriptPort("renderMode", "The resulting render mode from the Canvas.")]
        private OutputPort<RenderMode> result = new OutputPort<RenderMode>();
    }
}
