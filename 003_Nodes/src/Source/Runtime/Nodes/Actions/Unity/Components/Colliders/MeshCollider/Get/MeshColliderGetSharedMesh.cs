/*
 * Reads the shared mesh assigned to a mesh collider and publishes it on the Mesh output port, or
 * publishes null when no collider is supplied.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Get/Get MeshCollider SharedMesh", "Returns the shared mesh from a Mesh Collider.", UnityDocsFunction = "MeshCollider-sharedMesh")]
    internal sealed class MeshColliderGetSharedMesh : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<UnityEngine.MeshCollider> meshCollider = new InputPort<UnityEngine.MeshCollider>();

        [ScriptPort("sharedMesh", "The resulting shared mesh from the Mesh Collider.")]
        private OutputPort<UnityEngine.Mesh> result = new OutputPort<UnityEngine.Mesh>();

        protected override void OnExecuted()
        {
            UnityEngine.MeshCollider meshCollider = this.meshCollider.GetValue();

            // A destroyed collider also fails this check under Unity's overloaded comparison.
            if (meshCollider != null)
            {
                this.result.Value = meshCollider.sharedMesh;
            }
            else
            {
                // Null also covers a live collider that has no shared mesh assigned, so the output
                // alone does not show which case occurred.
                this.result.Value = null;
            }

            base.SetAsDone();
        }
    }
}
