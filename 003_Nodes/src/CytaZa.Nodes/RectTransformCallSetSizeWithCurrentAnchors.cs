/*
 * Script node that resizes a RectTransform along one axis with
 * RectTransform.SetSizeWithCurrentAnchors, keeping its current anchors. The axis and size inputs
 * are forwarded unchanged.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/RectTransform Set Size With Current Anchors", "Makes the RectTransform calculated rect be a given size on the specified axis.", UnityDocsFunction="RectTransform.SetSizeWithCurrentAnchors")]
    internal sealed class RectTransformCallSetSizeWithCurrentAnchors : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("axis", "The axis.")]
        private InputPort<RectTransform.Axis> axis = new InputPort<RectTransform.Axis>();
        [ScriptPort("size", "The size.")]
        private InputPort<float> size = new InputPort<float>();

        protected override void OnExecuted()
        {
            RectTransform rectTransformValue = this.rectTransform.GetValue();
            RectTransform.Axis axisValue = this.axis.GetValue();
            float sizeValue = this.size.GetValue();
            // A null rectTransform skips the resize, but the node still completes. The size value
            // is not checked here, so zero or negative sizes go straight to Unity.
            if (rectTransformValue != null)
            {
                rectTransformValue.SetSizeWithCurrentAnchors(axisValue, sizeValue);
            }
            this.SetAsDone();
        }
    }
}
