using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the override sorting on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas OverrideSorting", "Sets the override sorting on a Canvas.", UnityDocsFunction = "Canvas-overrideSorting")]
    internal sealed class CanvasSetOverrideSorting : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.overrideSorting = overrideSorting.GetValue();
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
        /// The override sorting setting.
        /// </summary>
        [ScriptPort("overrideSorting", "The override sorting value to set for the Canvas.")]
        private InputPort<bool> overrideSorting = new InputPort<bool>();
    }
}
