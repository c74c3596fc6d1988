/*
 * Writes the center of a sphere collider from the Vector3 input port; with no collider nothing is
 * changed, and the node still completes.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/SphereCollider/Set/Set SphereCollider Center", "Sets the center on a Sphere Collider.", UnityDocsFunction = "SphereCollider-center")]
    internal sealed class SphereColliderSetCenter : ScriptAction
    {
        [ScriptPort("sphereCollider", "The Sphere Collider.")]
        private InputPort<SphereCollider> sphereCollider = new InputPort<SphereCollider>();

        [ScriptPort("center", "The center value to set for the Sphere Collider.")]
        private InputPort<Vector3> center = new InputPort<Vector3>();

        protected override void OnExecuted()
        {
            SphereCollider sphereCollider = this.sphereCollider.GetValue();

            if (sphereCollider != null)
            {
                // The value is passed through unchanged and is in the collider's local space, so
                // (0, 1, 0) shifts the sphere one unit along the object's own up axis.
                sphereCollider.center = this.center.GetValue();
            }

            // Called on both paths, so completion does not depend on having a collider.
            base.SetAsDone();
        }
    }
}
