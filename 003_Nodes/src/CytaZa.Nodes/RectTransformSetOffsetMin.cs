/*
 * Script node that writes the offsetMin input onto a RectTransform, doing nothing but completing
 * when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform OffsetMin", "Sets the offset min on a Rect Transform.", UnityDocsFunction="RectTransform-offsetMin")]
    internal sealed class RectTransformSetOffsetMin : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("offsetMin", "The offset min value to set for the Rect Transform.")]
        private InputPort<Vector2> offsetMin = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The offsetMin port is read only inside this branch. With a null target nothing is
            // read or written, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.offsetMin = this.offsetMin.GetValue();
            }

            this.SetAsDone();
        }
    }
}
