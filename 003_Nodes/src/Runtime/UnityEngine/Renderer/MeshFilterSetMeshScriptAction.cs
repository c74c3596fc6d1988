using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the mesh of a mesh filter. Makes a copy of the mesh.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/MeshFilter/Set MeshFilter Mesh", "Sets the mesh of a mesh filter. Makes a copy of the mesh.", UnityDocsFunction = "MeshFilter-mesh")]
    internal sealed class MeshFilterSetMeshScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            MeshFilter meshFilter = this.meshFilter.GetValue();
            if (meshFilter != null)
            {
                meshFilter.mesh = mesh.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The mesh filter.
        /// </summary>
        [ScriptPort("meshFilter", "The mesh filter.")]
        private InputPort<MeshFilter> meshFilter = new InputPort<MeshFilter>();

        /// <summary>
        /// The mesh to set.
        /// </summary>
        [ScriptPort("mesh", "The mesh to set.")]
        private InputPort<Mesh> mesh = new InputPort<Mesh>();
    }
}
