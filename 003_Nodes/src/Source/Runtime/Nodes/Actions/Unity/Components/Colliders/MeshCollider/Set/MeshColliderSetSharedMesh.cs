/*
 * Assigns a mesh from the Mesh input port as the shared mesh of a mesh collider; with no collider
 * nothing is changed, and the node still completes.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Set/Set MeshCollider SharedMesh", "Sets the shared mesh on a Mesh Collider.", UnityDocsFunction = "MeshCollider-sharedMesh")]
    internal sealed class MeshColliderSetSharedMesh : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<MeshCollider> meshCollider = new InputPort<MeshCollider>();

        [ScriptPort("sharedMesh", "The shared mesh value to set for the Mesh Collider.")]
        private InputPort<Mesh> sharedMesh = new InputPort<Mesh>();

        protected override void OnExecuted()
        {
            MeshCollider meshCollider = this.meshCollider.GetValue();

            if (meshCollider != null)
            {
                // A null mesh input is passed straight through to the collider, clearing its
                // shared mesh rather than being ignored.
                meshCollider.sharedMesh = this.sharedMesh.GetValue();
            }

            // Called on both paths, so completion does not depend on having a collider.
            base.SetAsDone();
        }
    }
}
