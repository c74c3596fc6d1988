using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetOverridePixelPerfect.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas OverridePixelPerfect", "Gets the override pixel perfect from a Canvas.",
        UnityDocsFunction = "Canvas-overridePixelPerfect")]
    internal sealed class CanvasGetOverridePixelPerfect : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.overridePixelPerfect;
            }
            else
            {
                result.Value = false;
            }
            SetAsDone();
        }

        /// <summary>
        /// The Canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The resulting override pixel perfect from the Canvas.
        /// </summary>
        [ScriptPort("overridePixelPerfect", "The resulting override pixel perfect from the Canvas.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
