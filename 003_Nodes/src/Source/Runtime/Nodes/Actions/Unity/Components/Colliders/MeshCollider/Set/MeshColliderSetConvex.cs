/*
 * Writes the convex flag of a mesh collider from the bool input port; with no collider nothing is
 * changed, and the node still completes.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Set/Set MeshCollider Convex", "Sets the convex on a Mesh Collider.", UnityDocsFunction = "MeshCollider-convex")]
    internal sealed class MeshColliderSetConvex : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<MeshCollider> meshCollider = new InputPort<MeshCollider>();

        [ScriptPort("convex", "The convex value to set for the Mesh Collider.")]
        private InputPort<bool> convex = new InputPort<bool>();

        protected override void OnExecuted()
        {
            MeshCollider meshCollider = this.meshCollider.GetValue();

            if (meshCollider != null)
            {
                // The convex input is read only inside this branch, so a missing collider skips
                // the read entirely.
                meshCollider.convex = this.convex.GetValue();
            }

            // Called on both paths, so completion does not depend on having a collider.
            base.SetAsDone();
        }
    }
}
