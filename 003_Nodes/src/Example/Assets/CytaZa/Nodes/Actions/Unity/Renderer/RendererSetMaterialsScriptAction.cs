/*
 * Graph action node that assigns the materials array from its input port to a renderer's materials
 * property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/Set Renderer Materials", "Sets the materials of a renderer. Makes a copy of the materials.", UnityDocsFunction = "Renderer-materials")]
	internal sealed class RendererSetMaterialsScriptAction : ScriptAction
	{
		/// <summary>
		/// The renderer.
		/// </summary>
		[ScriptPort("renderer", "The renderer.")]
		private InputPort<Renderer> renderer = new InputPort<Renderer>();

		/// <summary>
		/// The materials.
		/// </summary>
		[ScriptPort("materials", "The materials to set.")]
		private InputPort<Material[]> materials = new InputPort<Material[]>();

		protected override void OnExecuted()
		{
			Renderer rendererVal = renderer.GetValue();

			// Only the renderer is checked: when it is null or destroyed the assignment is
			// skipped, but SetAsDone is still reached.
			if(rendererVal != null)
				rendererVal.materials = materials.GetValue();

			SetAsDone();
		}
	}
}
