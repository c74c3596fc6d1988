/*
 * Script node that outputs how many direct children a Transform has, or 0 when no Transform is
 * supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Child Count", "Returns the count of chldren under a specific transform.", UnityDocsFunction="Transform-childCount")]
    internal sealed class TransformGetChildCountScriptAction : ScriptAction
    {
        [ScriptPort("transform", "The transform to get the up vector from.")]
        private InputPort<Transform> transform = new InputPort<Transform>();
        [ScriptPort("childCount", "The count of children under the transform.")]
        private OutputPort<int> childCount = new OutputPort<int>();

        protected override void OnExecuted()
        {
            Transform transformValue = this.transform.GetValue();
            // Both branches write childCount, so each run replaces the previous value. A null
            // input reports 0, the same as a Transform with no children.
            if (transformValue != null)
            {
                this.childCount.Value = transformValue.childCount;
            }
            else
            {
                this.childCount.Value = 0;
            }

            this.SetAsDone();
        }
    }
}
