/*
 * Copies every property from the second Material input onto the first through
 * CopyPropertiesFromMaterial, and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Material Copy Properties From Material", "Copies the properties from another Material. Make sure both Materials has the same Shader.", UnityDocsFunction = "Material.CopyPropertiesFromMaterial")]
	sealed class MaterialCallCopyPropertiesFromMaterial : ScriptAction
	{
		[ScriptPort("material", "The material to copy to.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("mat", "The material to copy from.")]
		InputPort<Material> mat = new InputPort<Material>();

		protected override void OnExecuted()
		{
            var m = material.GetValue();
            var t = mat.GetValue();
            // Only the target is checked for null; when it is missing the copy is skipped and the
            // node still finishes. The source is passed on unchecked.
            if (m != null)
                m.CopyPropertiesFromMaterial(t);
            SetAsDone();
        }
    }
}
