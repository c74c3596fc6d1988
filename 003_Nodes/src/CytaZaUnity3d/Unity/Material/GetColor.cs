/*
 * Outputs the main color of the input Material, or Color.clear when the material is null, and then
 * calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Get/Get Material Color", "Returns the main color from a Material.", UnityDocsFunction = "Material-color")]
	sealed class MaterialGetColor : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("color", "The main color.")]
		OutputPort<Color> result = new OutputPort<Color>();

		protected override void OnExecuted()
        {
            var m = material.GetValue();
			// Material.color reads the _Color property, and the null fallback is Color.clear, all
			// four components 0.
			if (m != null)
                result.Value = m.color;
            else
				result.Value = Color.clear;
            SetAsDone();
        }
    }
}
