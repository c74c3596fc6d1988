/*
 * Outputs the Shader used by the input Material, or null when no material is given, and then calls
 * SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Get/Get Material Shader", "Returns the shader from a Material.", UnityDocsFunction = "Material-shader")]
	sealed class MaterialGetShader : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("shader", "The shader.")]
		OutputPort<Shader> result = new OutputPort<Shader>();

		protected override void OnExecuted()
        {
            var m = material.GetValue();
			// The Shader is returned as a reference, so downstream nodes see the same shader
			// object the material uses.
			if (m != null)
                result.Value = m.shader;
            else
				result.Value = null;
            SetAsDone();
        }
    }
}
