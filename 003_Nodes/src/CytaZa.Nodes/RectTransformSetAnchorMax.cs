/*
 * Script node that writes the anchorMax input onto a RectTransform, doing nothing but completing
 * when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform AnchorMax", "Sets the anchor max on a Rect Transform.", UnityDocsFunction="RectTransform-anchorMax")]
    internal sealed class RectTransformSetAnchorMax : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchorMax", "The anchor max value to set for the Rect Transform.")]
        private InputPort<Vector2> anchorMax = new InputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The anchorMax port is read only inside this branch. With a null target nothing is
            // read or written, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.anchorMax = this.anchorMax.GetValue();
            }
            this.SetAsDone();
        }
    }
}
