/*
 * Script node that outputs the child Transform at a given index, or null when the input is missing
 * or the index is out of range.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Child", "Returns a child a specific transform.", UnityDocsFunction="Transform.GetChild")]
    internal sealed class TransformGetChildScriptAction : ScriptAction
    {
        [ScriptPort("transform", "The transform to get the up vector from.")]
        private InputPort<Transform> transform = new InputPort<Transform>();
        [ScriptPort("index", "The index of the child to retrieve.")]
        [AllowOnlyPositive(true)]
        private InputPort<int> index = new InputPort<int>();
        [ScriptPort("child", "The child transform.")]
        private OutputPort<Transform> child = new OutputPort<Transform>();


        protected override void OnExecuted()
        {
            Transform transformValue = this.transform.GetValue();
            int index = this.index.GetValue();
            // The bounds check keeps GetChild from being called with an invalid index. With
            // childCount 3, index 0 to 2 return a child, while index 3 or -1 output null.
            if (transformValue != null && index >= 0 && index < transformValue.childCount)
            {
                this.child.Value = transformValue.GetChild(index);
            }
            else
            {
                this.child.Value = null;
            }

            this.SetAsDone();
        }
    }
}
