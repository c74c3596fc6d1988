/*
 * Script node that writes the anchorMin input onto a RectTransform, doing nothing but completing
 * when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform AnchorMin", "Sets the anchor min on a Rect Transform.", UnityDocsFunction="RectTransform-anchorMin")]
    internal sealed class RectTransformSetAnchorMin : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchorMin", "The anchor min value to set for the Rect Transform.")]
        private InputPort<Vector2> anchorMin = new InputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The anchorMin port is read only inside this branch. With a null target nothing is
            // read or written, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.anchorMin = this.anchorMin.GetValue();
            }
            this.SetAsDone();
        }
    }
}
