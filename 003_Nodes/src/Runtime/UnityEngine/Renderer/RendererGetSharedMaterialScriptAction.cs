/*
 * Outputs the first shared Material of the Renderer on the input port through the sharedMaterial
 * port, then completes the node. It writes null when no renderer is available.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the shared material of a renderer.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/Get Renderer SharedMaterial", "Returns the shared material of a renderer.", UnityDocsFunction = "Renderer-sharedMaterial")]
    internal sealed class RendererGetSharedMaterialScriptAction : ScriptAction
    {
        protected override void OnExecuted()
        {
            Renderer renderer = this.renderer.GetValue();
            if (renderer != null)
            {
                // Unlike material, reading sharedMaterial does not create a copy, so edits made
                // through this reference change the asset for every renderer that shares it.
                sharedMaterial.Value = renderer.sharedMaterial;
            }
            else
            {
                sharedMaterial.Value = null;
            }

            SetAsDone();
        }

        /// <summary>
        /// The renderer.
        /// </summary>
        [ScriptPort("renderer", "The renderer.")]
        private InputPort<Renderer> renderer = new InputPort<Renderer>();

        /// <summary>
        /// The shared material.
        /// </summary>
        [ScriptPort("sharedMaterial", "The shared material.")]
        private OutputPort<Material> sharedMaterial = new OutputPort<Material>();
    }
}
