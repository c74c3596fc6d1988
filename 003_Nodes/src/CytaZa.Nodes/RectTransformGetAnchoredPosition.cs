/*
 * Script node that outputs the 2D anchoredPosition of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform AnchoredPosition", "Returns the anchored position from a Rect Transform.", UnityDocsFunction="RectTransform-anchoredPosition")]
    internal sealed class RectTransformGetAnchoredPosition : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchoredPosition", "The resulting anchored position from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // Both branches write the output, so a run with a null input replaces any earlier
            // position with (0, 0) rather than keeping it.
            if (transformValue != null)
            {
                this.result.Value = transformValue.anchoredPosition;
            }
            else
            {
                this.result.Value = new Vector2();
            }

            this.SetAsDone();
        }
    }
}
