/*
 * Script node that places a RectTransform at a chosen edge of its parent with a given inset and
 * size. It reads the edge, inset and size inputs and passes them unchanged to
 * RectTransform.SetInsetAndSizeFromParentEdge. All inputs are read before the null check, so a
 * null rectTransform still reads every port but modifies nothing.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/RectTransform Set Inset And Size From Parent Edge", "Set the distance of this rectangle relative to a specified edge of the parent rectangle, while also setting its size.", UnityDocsFunction="RectTransform.SetInsetAndSizeFromParentEdge")]
    internal sealed class RectTransformCallSetInsetAndSizeFromParentEdge : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("edge", "The edge.")]
        private InputPort<RectTransform.Edge> edge = new InputPort<RectTransform.Edge>();
        [ScriptPort("inset", "The inset.")]
        private InputPort<float> inset = new InputPort<float>();
        [ScriptPort("size", "The size.")]
        private InputPort<float> size = new InputPort<float>();


        protected override void OnExecuted()
        {
            RectTransform rectTransformValue = this.rectTransform.GetValue();
            RectTransform.Edge edgeValue = this.edge.GetValue();
            float insetValue = this.inset.GetValue();
            float sizeValue = this.size.GetValue();
            // No clamping is done here, so negative or zero inset and size values reach Unity as
            // given. SetAsDone runs whether or not the call was made.
            if (rectTransformValue != null)
            {
                rectTransformValue.SetInsetAndSizeFromParentEdge(edgeValue, insetValue, sizeValue);
            }

            this.SetAsDone();
        }
    }
}
