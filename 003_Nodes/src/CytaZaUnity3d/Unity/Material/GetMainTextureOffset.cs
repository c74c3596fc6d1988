/*
 * Outputs the main texture offset of the input Material, or Vector2.zero when the material is
 * null, and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Get/Get Material MainTextureOffset", "Returns the main texture offset from a Material.", UnityDocsFunction = "Material-mainTextureOffset")]
	sealed class MaterialGetMainTextureOffset : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("mainTextureOffset", "The main texture offset.")]
		OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
        {
            var m = material.GetValue();
			// The fallback (0,0) is also the usual offset of a material, so the output alone
			// cannot show that the input was missing.
			if (m != null)
                result.Value = m.mainTextureOffset;
            else
				result.Value = Vector2.zero;
            SetAsDone();
        }
    }
}
