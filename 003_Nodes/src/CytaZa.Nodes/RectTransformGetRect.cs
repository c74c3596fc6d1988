/*
 * Script node that outputs the calculated rect of a RectTransform, or an empty rectangle when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform Rect", "Returns the rect from a Rect Transform.", UnityDocsFunction="RectTransform-rect")]
    internal sealed class RectTransformGetRect : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("rect", "The resulting rect from the Rect Transform.")]
        private OutputPort<Rect> result = new OutputPort<Rect>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // Both branches assign the output. A null input produces a Rect at (0, 0) with width
            // and height 0, so downstream size checks see zero.
            if (transformValue != null)
            {
                this.result.Value = transformValue.rect;
            }
            else
            {
                this.result.Value = new Rect(0, 0, 0, 0);
            }

            this.SetAsDone();
        }
    }
}
