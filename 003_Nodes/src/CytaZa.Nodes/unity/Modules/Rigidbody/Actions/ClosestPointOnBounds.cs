/*
 * Finds the point on the bounding box of a Rigidbody's attached colliders that is nearest to an
 * input position, and publishes that point on the result port.
 */
using UnityEngine;

// ReSharper disable InconsistentNaming

namespace CytaZa
{
    [ScriptNode(
        "Actions/Unity/Components/Rigidbody/Rigidbody Closest Point On Bounds",
        "Returns the closest point to the bounding box of the attached colliders.",
        UnityDocsFunction = "Rigidbody.ClosestPointOnBounds")]
    sealed class RigidbodyCallClosestPointOnBounds : ScriptAction
    {
        [ScriptPort("rigidbody", "The Rigidbody.")]
        InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

        [ScriptPort("position", "The position.")]
        InputPort<Vector3> pos = new InputPort<Vector3>();

        [ScriptPort("result", "The resulting closest point.")]
        OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            var rb = rigidbody.GetValue();
            var p = pos.GetValue();
            // A null or destroyed rigidbody writes Vector3.zero instead of leaving the previous
            // result on the port. Downstream nodes then cannot tell a missing body from a real
            // closest point at the origin.
            if (rb != null)
            {
                result.Value = rb.ClosestPointOnBounds(p);
            }
            else
            {
                result.Value = Vector3.zero;
            }

            SetAsDone();
        }
    }
}
