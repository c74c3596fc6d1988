/*
 * Script node that outputs only the vertical component of a RectTransform's sizeDelta, or 0 when
 * no RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform HeightDelta", "Returns the height delta from a Rect Transform.", UnityDocsFunction="RectTransform-sizeDelta")]
    internal class RectTransformGetHeightDelta : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("heightDelta", "The resulting height delta from the Rect Transform.")]
        private OutputPort<float> result = new OutputPort<float>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The y component of sizeDelta is taken, so a sizeDelta of (120, 40) outputs 40. With
            // a null input, new float() writes 0.
            if (transformValue != null)
            {
                this.result.Value = transformValue.sizeDelta.y;
            }
            else
            {
                this.result.Value = new float();
            }

            this.SetAsDone();
        }
    }
}
