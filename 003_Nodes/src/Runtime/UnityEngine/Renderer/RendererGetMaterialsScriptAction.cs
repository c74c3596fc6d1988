using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the materials of a renderer. Makes a copy of the materials.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/Get Renderer Materials", "Returns the materials of a renderer. Makes a copy of the materials.", UnityDocsFunction = "Renderer-materials")]
    internal sealed class RendererGetMaterialsScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            Renderer renderer = this.renderer.GetValue();
            if (renderer != null)
            {
                materials.Value = renderer.materials;
            }
            else
            {
                materials.Value = null;
            }

            SetAsDone();
        }

        /// <summary>
        /// The renderer.
        /// </summary>
        [ScriptPort("renderer", "The renderer.")]
        private InputPort<Renderer> renderer = new InputPort<Renderer>();

        /// <summary>
        /// The materials.
        /// </summary>
        [ScriptPort("materials", "The materials.")]
        private OutputPort<Material[]> materials = new OutputPort<Material[]>();
    }
}
