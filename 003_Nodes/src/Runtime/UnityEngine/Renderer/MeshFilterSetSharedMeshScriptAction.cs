using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Sets the shared mesh of a mesh filter.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/MeshFilter/Set MeshFilter SharedMesh", "Sets the shared mesh of a mesh filter.", UnityDocsFunction = "MeshFilter-sharedMesh")]
    internal sealed class MeshFilterSetSharedMeshScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            MeshFilter meshFilter = this.meshFilter.GetValue();
            if (meshFilter != null)
            {
                meshFilter.sharedMesh = sharedMesh.GetValue();
            }

            SetAsDone();
        }

        /// <summary>
        /// The mesh filter.
        /// </summary>
        [ScriptPort("meshFilter", "The mesh filter.")]
        private InputPort<MeshFilter> meshFilter = new InputPort<MeshFilter>();

        /// <summary>
        /// The shared mesh to set.
        /// </summary>
        [ScriptPort("sharedMesh", "The shared mesh to set.")]
        private InputPort<Mesh> sharedMesh = new InputPort<Mesh>();
    }
}
