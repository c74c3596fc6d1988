/*
 * Script node that writes the pivot input onto a RectTransform, doing nothing but completing when
 * the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform Pivot", "Sets the pivot on a Rect Transform.", UnityDocsFunction="RectTransform-pivot")]
    internal sealed class RectTransformSetPivot : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("pivot", "The pivot value to set for the Rect Transform.")]
        private InputPort<Vector2> pivot = new InputPort<Vector2>();

        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The pivot port is read only when a target exists. A null rectTransform leaves
            // everything untouched, and SetAsDone still runs.
            if (transformValue != null)
            {
                transformValue.pivot = this.pivot.GetValue();
            }

            this.SetAsDone();
        }
    }
}
