/*
 * Script node that outputs the offsetMin of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform OffsetMin", "Returns the offset min from a Rect Transform.", UnityDocsFunction="RectTransform-offsetMin")]
    internal sealed class RectTransformGetOffsetMin : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("offsetMin", "The resulting offset min from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The output is written on both branches, so each run replaces the previous value. A
            // null input gives (0, 0), the same as a real zero offset.
            if (transformValue != null)
            {
                this.result.Value = transformValue.offsetMin;
            }
            else
            {
                this.result.Value = new Vector2();
            }
            this.SetAsDone();
        }
    }
}
