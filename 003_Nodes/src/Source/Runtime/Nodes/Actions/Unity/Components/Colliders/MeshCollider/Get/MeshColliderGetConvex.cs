/*
 * Reads whether a mesh collider is convex and publishes it on the bool output port, falling back
 * to false when no collider is supplied.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Get/Get MeshCollider Convex", "Returns the convex from a Mesh Collider.", UnityDocsFunction = "MeshCollider-convex")]
    internal sealed class MeshColliderGetConvex : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<UnityEngine.MeshCollider> meshCollider = new InputPort<UnityEngine.MeshCollider>();

        [ScriptPort("convex", "The resulting convex from the Mesh Collider.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            UnityEngine.MeshCollider meshCollider = this.meshCollider.GetValue();

            // Unity's overloaded comparison also treats a destroyed collider as null, so a false
            // output cannot be told apart from a live collider that is simply not convex.
            if (meshCollider != null)
            {
                this.result.Value = meshCollider.convex;
            }
            else
            {
                this.result.Value = false;
            }

            // Reached on both branches, after the output has been written.
            base.SetAsDone();
        }
    }
}
