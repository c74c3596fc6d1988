/*
 * Outputs the main texture of the input Material, or null when the material is null, and then
 * calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Get/Get Material MainTexture", "Returns the main texture from a Material.", UnityDocsFunction = "Material-mainTexture")]
	sealed class MaterialGetMainTexture : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("mainTexture", "The main texture.")]
		OutputPort<Texture> result = new OutputPort<Texture>();

		protected override void OnExecuted()
        {
            var m = material.GetValue();
			// A null output can mean either that no material was given or that the material has no
			// main texture.
			if (m != null)
                result.Value = m.mainTexture;
            else
				result.Value = null;
            SetAsDone();
        }
    }
}
