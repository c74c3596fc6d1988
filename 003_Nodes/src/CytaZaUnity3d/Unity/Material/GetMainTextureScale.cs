/*
 * Outputs the main texture scale of the input Material, or Vector2.zero when the material is null,
 * and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Get/Get Material MainTextureScale", "Returns the main texture scale from a Material.", UnityDocsFunction = "Material-mainTextureScale")]
	sealed class MaterialGetMainTextureScale : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("mainTextureScale", "The main texture scale.")]
		OutputPort<Vector2> result = new OutputPort<Vector2>();

		protected override void OnExecuted()
        {
            var m = material.GetValue();
			// A real material's scale is usually (1,1), so a (0,0) output most often means the
			// material input was null.
			if (m != null)
                result.Value = m.mainTextureScale;
            else
				result.Value = Vector2.zero;
            SetAsDone();
        }
    }
}
