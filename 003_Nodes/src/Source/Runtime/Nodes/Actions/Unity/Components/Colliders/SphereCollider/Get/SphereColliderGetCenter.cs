/*
 * Reads the center of a sphere collider, a Vector3 in the collider's local space, and publishes
 * it, or publishes the zero vector when no collider is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/SphereCollider/Get/Get SphereCollider Center", "Returns the center from a Sphere Collider.", UnityDocsFunction = "SphereCollider-center")]
    internal sealed class SphereColliderGetCenter : ScriptAction
    {
        [ScriptPort("sphereCollider", "The Sphere Collider.")]
        private InputPort<SphereCollider> sphereCollider = new InputPort<SphereCollider>();

        [ScriptPort("center", "The resulting center from the Sphere Collider.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            SphereCollider sphereCollider = this.sphereCollider.GetValue();

            // A destroyed collider also counts as null under Unity's overloaded comparison.
            if (sphereCollider != null)
            {
                this.result.Value = sphereCollider.center;
            }
            else
            {
                // (0, 0, 0) is also a valid center, so a missing collider looks the same as one
                // centred on its object's origin.
                this.result.Value = Vector3.zero;
            }

            base.SetAsDone();
        }
    }
}
