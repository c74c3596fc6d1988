/*
 * Script node that writes the sizeDelta input onto a RectTransform, doing nothing but completing
 * when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform SizeDelta", "Sets the size delta on a Rect Transform.", UnityDocsFunction="RectTransform-sizeDelta")]
    internal sealed class RectTransformSetSizeDelta : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("sizeDelta", "The size delta value to set for the Rect Transform.")]
        private InputPort<Vector2> sizeDelta = new InputPort<Vector2>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The sizeDelta port is read only inside this branch. With a null target nothing is
            // read or written, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.sizeDelta = this.sizeDelta.GetValue();
            }
            this.SetAsDone();
        }
    }
}
