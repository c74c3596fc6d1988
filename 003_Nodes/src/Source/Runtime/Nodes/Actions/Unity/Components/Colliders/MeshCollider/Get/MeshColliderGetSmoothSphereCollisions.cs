/*
 * A graph action node with a Mesh Collider input port and a boolean output port. When run, it
 * writes false to the output and then marks itself done.
 */
namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Get/Get MeshCollider SmoothSphereCollisions", "Returns the smooth sphere collisions from a Mesh Collider.", UnityDocsFunction = "MeshCollider-smoothSphereCollisions")]
    internal sealed class MeshColliderGetSmoothSphereCollisions : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<UnityEngine.MeshCollider> meshCollider = new InputPort<UnityEngine.MeshCollider>();

        [ScriptPort("smoothSphereCollisions", "The resulting smooth sphere collisions from the Mesh Collider.")]
        private OutputPort<bool> result = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            // The output gets its value before SetAsDone is called, so it is already set when the
            // node reports completion.
            this.result.Value = false;

            base.SetAsDone();
        }
    }
}
