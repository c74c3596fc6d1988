/*
 * Script node that outputs the 3D anchoredPosition3D of a RectTransform, or a zero Vector3 when no
 * RectTransform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/RectTransform/Get/Get RectTransform AnchoredPosition3D", "Returns the anchored 3D position from a Rect Transform.", UnityDocsFunction="RectTransform-anchoredPosition3D")]
    internal sealed class RectTransformGetAnchoredPosition3D : ScriptAction
    {
        [ScriptPort("rectTransform", "The Rect Transform.")]
        private InputPort<RectTransform> rectTransform = new InputPort<RectTransform>();
        [ScriptPort("anchoredPosition3D", "The resulting anchored 3D position from the Rect Transform.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();


        protected override void OnExecuted()
        {
            RectTransform transformValue = this.rectTransform.GetValue();
            // Both branches write the output, so every run sets it. A null input yields (0, 0, 0),
            // which cannot be told apart from a real zero position.
            if (transformValue != null)
            {
                this.result.Value = transformValue.anchoredPosition3D;
            }
            else
            {
                this.result.Value = new Vector3();
            }
            this.SetAsDone();
        }
    }
}
