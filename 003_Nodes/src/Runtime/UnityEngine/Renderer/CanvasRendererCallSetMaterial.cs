using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Set the material for UIRenderer. If a texture is specified then it will be used as the 'MainTex' instead of the material's 'MainTex'.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/Renderer/CanvasRenderer/CanvasRenderer Set Material", "Set the material for UIRenderer. If a texture is specified then it will be used as the 'MainTex' instead of the material's 'MainTex'.", UnityDocsFunction = "CanvasRenderer.SetMaterial")]
    internal sealed class CanvasRendererCallSetMaterial : ScriptAction
    {
        protected override void OnExecuted()
        {
            CanvasRenderer canvasRenderer = this.canvasRenderer.GetValue();
            Material material = this.material.GetValue();
            Texture texture = this.texture.GetValue();
            if (canvasRenderer != null)
            {
                canvasRenderer.SetMaterial(material, texture);
            }

            SetAsDone();
        }

        /// <summary>
        /// The Canvas Renderer.
        /// </summary>
        [ScriptPort("canvasRenderer", "The Canvas Renderer.")]
        private InputPort<CanvasRenderer> canvasRenderer = new InputPort<CanvasRenderer>();

        /// <summary>
        /// The material parameter.
        /// </summary>
        [ScriptPort("material", "The material parameter.")]
        private InputPort<Material> material = new InputPort<Material>();

        /// <summary>
        /// The texture parameter.
        /// </summary>
        [ScriptPort("texture", "The texture parameter.")]
        private InputPort<Texture> texture = new InputPort<Texture>();
    }
}
