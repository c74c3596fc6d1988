using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node CanvasGetReferencePixelsPerUnit.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Get/Get Canvas ReferencePixelsPerUnit", "Gets the reference pixels per unit from a Canvas.",
        UnityDocsFunction = "Canvas-referencePixelsPerUnit")]
    internal sealed class CanvasGetReferencePixelsPerUnit : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            Canvas canvas = this.canvas.GetValue();
            if (canvas != null)
            {
                result.Value = canvas.referencePixelsPerUnit;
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
        /// The resulting reference pixels per unit from the Canvas.
        /// </summary>
        [ScriptPort("referencePixelsPerUnit", "The resulting reference pixels per unit from the Canvas.")]
        private OutputPort<float> result = new OutputPort<float>();
    }
}
