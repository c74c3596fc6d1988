/*
 * Script node that outputs the anchorMin of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform AnchorMin", "Returns the anchor min from a Rect Transform.", UnityDocsFunction="RectTransform-anchorMin")]
    internal sealed class RectTransformGetAnchorMin : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchorMin", "The resulting anchor min from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The output is assigned on both branches, so each execution replaces the previous
            // value. A null input gives (0, 0) instead of a real anchor.
            if (transformValue != null)
            {
                this.result.Value = transformValue.anchorMin;
            }
            else
            {
                this.result.Value = new Vector2();
            }

            this.SetAsDone();
        }
    }
}
