/*
 * Graph action node that assigns the material from its input port to a renderer's sharedMaterial
 * property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/Set Renderer SharedMaterial", "Sets the shared material of a renderer.", UnityDocsFunction = "Renderer-sharedMaterial")]
	internal sealed class RendererSetSharedMaterialScriptAction : ScriptAction
	{
		/// <summary>
		/// The renderer.
		/// </summary>
		[ScriptPort("renderer", "The renderer.")]
		private InputPort<Renderer> renderer = new InputPort<Renderer>();

		/// <summary>
		/// The shared material to set.
		/// </summary>
		[ScriptPort("sharedMaterial", "The shared material to set.")]
		private InputPort<Material> sharedMaterial = new InputPort<Material>();

		protected override void OnExecuted()
		{
			Renderer rendererVal = renderer.GetValue();

			// Only the renderer is tested for null or destroyed; the material value is passed
			// through unchecked, and SetAsDone runs in both cases.
			if(rendererVal != null)
				rendererVal.sharedMaterial = sharedMaterial.GetValue();

			SetAsDone();
		}
	}
}
