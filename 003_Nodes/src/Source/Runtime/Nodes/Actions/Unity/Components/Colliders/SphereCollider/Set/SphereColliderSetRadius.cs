/*
 * Writes the radius of a sphere collider from the float input port; with no collider nothing is
 * changed, and the node still completes.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/SphereCollider/Set/Set SphereCollider Radius", "Sets the radius on a Sphere Collider.", UnityDocsFunction = "SphereCollider-radius")]
    internal sealed class SphereColliderSetRadius : ScriptAction
    {
        [ScriptPort("sphereCollider", "The Sphere Collider.")]
        private InputPort<SphereCollider> sphereCollider = new InputPort<SphereCollider>();

        [ScriptPort("radius", "The radius value to set for the Sphere Collider.")]
        private InputPort<float> radius = new InputPort<float>();

        protected override void OnExecuted()
        {
            SphereCollider sphereCollider = this.sphereCollider.GetValue();

            if (sphereCollider != null)
            {
                // The float is passed through as is, with no clamping or range check before the
                // assignment.
                sphereCollider.radius = this.radius.GetValue();
            }

            // Called on both paths, so completion does not depend on having a collider.
            base.SetAsDone();
        }
    }
}
