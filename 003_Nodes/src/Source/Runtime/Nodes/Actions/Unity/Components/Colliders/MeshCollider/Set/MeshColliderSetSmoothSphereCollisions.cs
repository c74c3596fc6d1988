/*
 * A graph action node that takes a Mesh Collider and a boolean value through two input ports. When
 * run, it marks itself done without reading either port or changing the collider.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Colliders/MeshCollider/Set/Set MeshCollider SmoothSphereCollisions", "Sets the smooth sphere collisions on a Mesh Collider.", UnityDocsFunction = "MeshCollider-smoothSphereCollisions")]
    internal sealed class MeshColliderSetSmoothSphereCollisions : ScriptAction
    {
        [ScriptPort("meshCollider", "The Mesh Collider.")]
        private InputPort<MeshCollider> meshCollider = new InputPort<MeshCollider>();

        [ScriptPort("smoothSphereCollisions", "The smooth sphere collisions value to set for the Mesh Collider.")]
        private InputPort<bool> smoothSphereCollisions = new InputPort<bool>();

        protected override void OnExecuted()
        {
            // SetAsDone is the node's only step here, and it signals completion through the
            // ScriptAction base class.
            base.SetAsDone();
        }
    }
}
