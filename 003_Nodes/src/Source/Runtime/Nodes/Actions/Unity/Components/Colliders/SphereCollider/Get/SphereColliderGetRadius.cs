/*
 * Reads the radius of a sphere collider and publishes it on the float output port, or publishes 0
 * when no collider is supplied.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/SphereCollider/Get/Get SphereCollider Radius", "Returns the radius from a Sphere Collider.", UnityDocsFunction = "SphereCollider-radius")]
    internal sealed class SphereColliderGetRadius : ScriptAction
    {
        [ScriptPort("sphereCollider", "The Sphere Collider.")]
        private InputPort<SphereCollider> sphereCollider = new InputPort<SphereCollider>();

        [ScriptPort("radius", "The resulting radius from the Sphere Collider.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            SphereCollider sphereCollider = this.sphereCollider.GetValue();

            // A destroyed collider also counts as null under Unity's overloaded comparison.
            if (sphereCollider != null)
            {
                this.result.Value = sphereCollider.radius;
            }
            else
            {
                // A live collider can also have radius 0, so the output alone does not show
                // whether a collider was present.
                this.result.Value = 0.0f;
            }

            base.SetAsDone();
        }
    }
}
