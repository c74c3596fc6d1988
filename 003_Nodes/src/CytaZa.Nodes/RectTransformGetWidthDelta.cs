/*
 * Script node that outputs only the horizontal component of a RectTransform's sizeDelta, or 0 when
 * no RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform WidthDelta", "Returns the width delta from a Rect Transform.", UnityDocsFunction="RectTransform-sizeDelta")]
    internal class RectTransformGetWidthDelta : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("widthDelta", "The resulting width delta from the Rect Transform.")]
        private OutputPort<float> result = new OutputPort<float>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The x component of sizeDelta is taken, so a sizeDelta of (120, 40) outputs 120. With
            // a null input, new float() writes 0.
            if (transformValue != null)
            {
                this.result.Value = transformValue.sizeDelta.x;
            }
            else
            {
                this.result.Value = new float();
            }

            this.SetAsDone();
        }
    }
}
