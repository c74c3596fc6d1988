/*
 * Script node that outputs the offsetMax of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform OffsetMax", "Returns the offset max from a Rect Transform.", UnityDocsFunction="RectTransform-offsetMax")]
    internal sealed class RectTransformGetOffsetMax : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("offsetMax", "The resulting offset max from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();

        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The output is written on both branches, so each run replaces the previous value. A
            // null input gives (0, 0), the same as a real zero offset.
            if (transformValue != null)
            {
                this.result.Value = transformValue.offsetMax;
            }
            else
            {
                this.result.Value = new Vector2();
            }

            this.SetAsDone();
        }
    }
}
