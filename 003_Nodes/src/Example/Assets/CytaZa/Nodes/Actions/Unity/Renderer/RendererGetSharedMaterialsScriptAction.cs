/*
 * Graph action node that reads a renderer from its input port, writes that renderer's shared
 * materials array to its output port, and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/Get Renderer SharedMaterials", "Returns the shared materials of a renderer.", UnityDocsFunction = "Renderer-sharedMaterials")]
	internal sealed class RendererGetSharedMaterialsScriptAction : ScriptAction
	{
		/// <summary>
		/// The renderer.
		/// </summary>
		[ScriptPort("renderer", "The renderer.")]
		private InputPort<Renderer> renderer = new InputPort<Renderer>();

		/// <summary>
		/// The shared materials.
		/// </summary>
		[ScriptPort("sharedMaterials", "The shared materials.")]
		private OutputPort<Material[]> sharedMaterials = new OutputPort<Material[]>();

		protected override void OnExecuted()
		{
			Renderer rendererVal = renderer.GetValue();

			// A missing renderer, or a destroyed one (Unity's overloaded null comparison), outputs
			// a null array instead of throwing.
			if(rendererVal != null)
				sharedMaterials.Value = rendererVal.sharedMaterials;

			else
				sharedMaterials.Value = null;

			SetAsDone();
		}
	}
}
