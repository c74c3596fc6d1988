using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the material of a renderer. Makes a copy of the material.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/Get Renderer Material", "Returns the material of a renderer. Makes a copy of the material.", UnityDocsFunction = "Renderer-material")]
    internal sealed class RendererGetMaterialScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            Renderer renderer = this.renderer.GetValue();
            if (renderer != null)
            {
                material.Value = renderer.material;
            }
            else
            {
                material.Value = null;
            }

            SetAsDone();
        }

        /// <summary>
        /// The renderer.
        /// </summary>
        [ScriptPort("renderer", "The renderer.")]
        private InputPort<Renderer> renderer = new InputPort<Renderer>();

        /// <summary>
        /// The material.
        /// </summary>
        [ScriptPort("material", "The material.")]
        private OutputPort<Material> material = new OutputPort<Material>();
    }
}
