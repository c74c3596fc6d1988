/*
 * Script node that outputs the anchorMax of a RectTransform, or a zero vector when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform AnchorMax", "Returns the anchor max from a Rect Transform.", UnityDocsFunction="RectTransform-anchorMax")]
    internal sealed class RectTransformGetAnchorMax : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchorMax", "The resulting anchor max from the Rect Transform.")]
        private OutputPort<Vector2> result = new OutputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The output is assigned on both branches, so each execution overwrites whatever the
            // port held before. A null input yields (0, 0).
            if (transformValue != null)
            {
                this.result.Value = transformValue.anchorMax;
            }
            else
            {
                this.result.Value = new Vector2();
            }

            this.SetAsDone();
        }
    }
}
