/*
 * Graph action node that assigns the material from its input port to a renderer's material
 * property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/Set Renderer Material", "Sets the material of a renderer. Makes a copy of the material.", UnityDocsFunction = "Renderer-material")]
	internal sealed class RendererSetMaterialScriptAction : ScriptAction
	{
		/// <summary>
		/// The renderer.
		/// </summary>
		[ScriptPort("renderer", "The renderer.")]
		private InputPort<Renderer> renderer = new InputPort<Renderer>();

		/// <summary>
		/// The material to set.
		/// </summary>
		[ScriptPort("material", "The material to set.")]
		private InputPort<Material> material = new InputPort<Material>();

		protected override void OnExecuted()
		{
			Renderer rendererVal = renderer.GetValue();

			// Only the renderer is checked: when it is null or destroyed the assignment is
			// skipped, but SetAsDone below is still reached.
			if(rendererVal != null)
				rendererVal.material = material.GetValue();

			SetAsDone();
		}
	}
}
