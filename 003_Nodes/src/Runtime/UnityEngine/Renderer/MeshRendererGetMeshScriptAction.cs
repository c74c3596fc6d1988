using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the mesh of a mesh filter. Makes a copy of the mesh.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/MeshFilter/Get MeshFilter Mesh", "Returns the mesh of a mesh filter. Makes a copy of the mesh.", UnityDocsFunction = "MeshFilter-mesh")]
    internal sealed class MeshRendererGetMeshScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            MeshFilter meshFilter = this.meshFilter.GetValue();
            if (meshFilter != null)
            {
                mesh.Value = meshFilter.mesh;
            }
            else
            {
                mesh.Value = null;
            }

            SetAsDone();
        }

        /// <summary>
        /// The mesh filter.
        /// </summary>
        [ScriptPort("meshFilter", "The mesh filter.")]
        private InputPort<MeshFilter> meshFilter = new InputPort<MeshFilter>();

        /// <summary>
        /// The mesh.
        /// </summary>
        [ScriptPort("mesh", "The mesh.")]
        private OutputPort<Mesh> mesh = new OutputPort<Mesh>();
    }
}
