using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the override pixel perfect on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas OverridePixelPerfect", "Sets the override pixel perfect on a Canvas.", UnityDocsFunction = "Canvas-overridePixelPerfect")]
    internal sealed class CanvasSetOverridePixelPerfect : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.overridePixelPerfect = overridePixelPerfect.GetValue();
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>
        /// The canvas.
        /// </summary>
        [ScriptPort("canvas", "The Canvas.")]
        private InputPort<Canvas> canvas = new InputPort<Canvas>();

        /// <summary>
        /// The override pixel perfect setting.
        /// </summary>
        [ScriptPort("overridePixelPerfect", "The override pixel perfect value to set for the Canvas.")]
        private InputPort<bool> overridePixelPerfect = new InputPort<bool>();
    }
}
