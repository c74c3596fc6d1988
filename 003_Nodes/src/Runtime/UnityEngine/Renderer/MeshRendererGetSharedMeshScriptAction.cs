/*
 * Reads the shared mesh of the MeshFilter on the input port and publishes it on the sharedMesh
 * output port. The node completes on every path.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the shared mesh of a mesh filter.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/MeshFilter/Get MeshFilter SharedMesh", "Returns the shared mesh of a mesh filter.", UnityDocsFunction = "MeshFilter-sharedMesh")]
    internal sealed class MeshRendererGetSharedMeshScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            MeshFilter meshFilter = this.meshFilter.GetValue();
            if (meshFilter != null)
            {
                // Unlike the mesh property, sharedMesh makes no per-filter copy, so downstream
                // edits to this Mesh affect every object that uses it.
                sharedMesh.Value = meshFilter.sharedMesh;
            }
            else
            {
                // Null covers a missing or destroyed filter, and a live filter with no mesh
                // assigned also yields null.
                sharedMesh.Value = null;
            }

            SetAsDone();
        }

        /// <summary>
        /// The mesh filter.
        /// </summary>
        [ScriptPort("meshFilter", "The mesh filter.")]
        private InputPort<MeshFilter> meshFilter = new InputPort<MeshFilter>();

        /// <summary>
        /// The shared mesh.
        /// </summary>
        [ScriptPort("sharedMesh", "The shared mesh.")]
        private OutputPort<Mesh> sharedMesh = new OutputPort<Mesh>();
    }
}
