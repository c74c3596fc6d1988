/*
 * Script node that writes the anchoredPosition input onto a RectTransform, doing nothing but
 * completing when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform AnchoredPosition", "Sets the anchored position on a Rect Transform.", UnityDocsFunction="RectTransform-anchoredPosition")]
    internal sealed class RectTransformSetAnchoredPosition : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchoredPosition", "The anchored position value to set for the Rect Transform.")]
        private InputPort<Vector2> anchoredPosition = new InputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The position port is read only when a target exists. A null rectTransform skips both
            // the read and the assignment, and the node still finishes.
            if (transformValue != null)
            {
                transformValue.anchoredPosition = this.anchoredPosition.GetValue();
            }

            this.SetAsDone();
        }
    }
}
