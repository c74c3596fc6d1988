/*
 * Enables the given shader keyword on the input Material and then calls SetAsDone, doing nothing
 * else when the material is null.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Assets/Material/Material Enable Keyword", "Enables a keyword in a Material.", UnityDocsFunction = "Material.EnableKeyword")]
	sealed class MaterialCallEnableKeyword : ScriptAction
	{
		[ScriptPort("material", "The Material.")]
		InputPort<Material> material = new InputPort<Material>();

		[ScriptPort("keyword", "The keyword.")]
		InputPort<string> keyword = new InputPort<string>();

		protected override void OnExecuted()
		{
            var m = material.GetValue();
            var k = keyword.GetValue();
            // A null material skips the call, while the keyword string is passed on as it is,
            // unchecked.
            if (m != null)
                m.EnableKeyword(k);
            SetAsDone();
        }
    }
}
