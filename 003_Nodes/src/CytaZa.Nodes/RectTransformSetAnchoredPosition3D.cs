/*
 * Script node that writes the anchoredPosition3D input onto a RectTransform, doing nothing but
 * completing when the target is null.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Set/Set RectTransform AnchoredPosition3D", "Sets the anchored 3D position on a Rect Transform.", UnityDocsFunction="RectTransform-anchoredPosition3D")]
    internal sealed class RectTransformSetAnchoredPosition3D : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchoredPosition3D", "The anchored 3D position value to set for the Rect Transform.")]
        private InputPort<Vector3> anchoredPosition3D = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // The 3D position port is read only when a target exists. A null rectTransform skips
            // both the read and the assignment, and the node still finishes.
            if (transformValue != null)
            {
                transformValue.anchoredPosition3D = this.anchoredPosition3D.GetValue();
            }
            this.SetAsDone();
        }
    }
}
