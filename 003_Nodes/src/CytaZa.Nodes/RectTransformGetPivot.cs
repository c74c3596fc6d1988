/*
 * Script node that outputs the pivot of a RectTransform, or a zero vector when no RectTransform is
 * supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform Pivot", "Returns the pivot from a Rect Transform.", UnityDocsFunction="RectTransform-pivot")]
    internal sealed class RectTransformGetPivot : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("pivot", "The resulting pivot from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // Both branches assign the output. With a null input the pivot reads as (0, 0), which
            // matches a real bottom-left pivot and cannot be told apart from it.
            if (transformValue != null)
            {
                this.result.Value = transformValue.pivot;
            }
            else
            {
                this.result.Value = new Vector2();
            }
            this.SetAsDone();
        }
    }
}
