using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetScaleFactor.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas ScaleFactor", "Gets the scale factor from a Canvas.",
        UnityDocsFunction = "Canvas-scaleFactor")]
    internal sealed class CanvasGetScaleFactor : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.scaleFactor;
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
        /// The resulting scale factor from the Canvas.
        /// </summary>
        [ScriptPort("scaleFactor", "The resulting scale factor from the Canvas.")]
        private OutputPort<float> result = new OutputPort<float>();
    }
}
