/*
 * Script node that outputs the full sizeDelta vector of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform SizeDelta", "Returns the size delta from a Rect Transform.", UnityDocsFunction="RectTransform-sizeDelta")]
    internal sealed class RectTransformGetSizeDelta : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("sizeDelta", "The resulting size delta from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // Both branches write the output, so each run replaces the previous value. A null
            // input yields (0, 0), the same as a real zero size delta.
            if (transformValue != null)
            {
                this.result.Value = transformValue.sizeDelta;
            }
            else
            {
                this.result.Value = new Vector2();
            }

            this.SetAsDone();
        }
    }
}
