/*
 * Script node that outputs the forward direction of a Transform, falling back to the unit vector
 * Vector3.forward when no Transform is supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Forward", "Returns the forward vector of a specific transform.", UnityDocsFunction="Transform-forward")]
    internal sealed class TransformGetForwardScriptAction : ScriptAction
    {
        [ScriptPort("transform", "The transform to get the forward vector from.")]
        private InputPort<Transform> transform = new InputPort<Transform>();
        [ScriptPort("forward", "The forward vector of the transform.")]
        private OutputPort<Vector3> forward = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Transform transformValue = this.transform.GetValue();
            // A null input yields (0, 0, 1) rather than a zero vector, so downstream code still
            // gets a unit-length direction.
            if (transformValue != null)
            {
                this.forward.Value = transformValue.forward;
            }
            else
            {
                this.forward.Value = Vector3.forward;
            }
            this.SetAsDone();
        }
    }
}
