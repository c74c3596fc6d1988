using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetOverrideSorting.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas OverrideSorting", "Gets the override sorting from a Canvas.",
        UnityDocsFunction = "Canvas-overrideSorting")]
    internal sealed class CanvasGetOverrideSorting : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.overrideSorting;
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
        /// The resulting override sorting from the Canvas.
        /// </summary>
        [ScriptPort("overrideSorting", "The resulting override sorting from the Canvas.")]
        private OutputPort<bool> result = new OutputPort<bool>();
    }
}
