/*
 * Script node that writes the offsetMax input onto a RectTransform, doing nothing but completing
 * when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform OffsetMax", "Sets the offset max on a Rect Transform.", UnityDocsFunction="RectTransform-offsetMax")]
    internal sealed class RectTransformSetOffsetMax : ScriptAction
    {

        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("offsetMax", "The offset max value to set for the Rect Transform.")]
        private InputPort<Vector2> offsetMax = new InputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The offsetMax port is read only inside this branch. With a null target nothing is
            // read or written, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.offsetMax = this.offsetMax.GetValue();
            }
            this.SetAsDone();
        }
    }
}
