using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the reference pixels per unit on a Canvas.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/UI/Canvas/Set/Set Canvas ReferencePixelsPerUnit", "Sets the reference pixels per unit on a Canvas.", UnityDocsFunction = "Canvas-referencePixelsPerUnit")]
    internal sealed class CanvasSetReferencePixelsPerUnit : ScriptAction
    {
        protected override void OnExecuted()
        {
            Canvas canvasValue = canvas.GetValue();
            if (canvasValue != null)
            {
                canvasValue.referencePixelsPerUnit = referencePixelsPerUnit.GetValue();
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
        /// The reference pixels per unit value.
        /// </summary>
        [ScriptPort("referencePixelsPerUnit", "The reference pixels per unit value to set for the Canvas.")]
        private InputPort<float> referencePixelsPerUnit = new InputPort<float>();
    }
}
