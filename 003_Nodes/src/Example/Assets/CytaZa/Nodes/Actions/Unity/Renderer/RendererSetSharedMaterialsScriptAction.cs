/*
 * Graph action node that assigns the materials array from its input port to a renderer's
 * sharedMaterials property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/Set Renderer SharedMaterials", "Sets the shared materials of a renderer.", UnityDocsFunction = "Renderer-sharedMaterials")]
	internal sealed class RendererSetSharedMaterialsScriptAction : ScriptAction
	{
		/// <summary>
		/// The renderer.
		/// </summary>
		[ScriptPort("renderer", "The renderer.")]
		private InputPort<Renderer> renderer = new InputPort<Renderer>();

		/// <summary>
		/// The shared materials to set.
		/// </summary>
		[ScriptPort("sharedMaterials", "The shared materials to set.")]
		private InputPort<Material[]> sharedMaterials = new InputPort<Material[]>();

		protected override void OnExecuted()
		{
			Renderer rendererVal = renderer.GetValue();

			// Only the renderer is tested for null or destroyed; the array is passed through
			// unchecked, and SetAsDone runs in both cases.
			if(rendererVal != null)
				rendererVal.sharedMaterials = sharedMaterials.GetValue();

			SetAsDone();
		}
	}
}
