/*
 * Graph action node that reads a sprite renderer from its input port and writes its tint color to
 * the color output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/SpriteRenderer/Get SpriteRenderer Color", "Returns the color of a sprite renderer.", UnityDocsFunction = "SpriteRenderer-color")]
	internal sealed class SpriteRendererGetColorScriptAction : ScriptAction
	{
		/// <summary>
		/// The sprite renderer.
		/// </summary>
		[ScriptPort("spriteRenderer", "The sprite renderer.")]
		private InputPort<SpriteRenderer> spriteRenderer = new InputPort<SpriteRenderer>();

		/// <summary>
		/// The color.
		/// </summary>
		[ScriptPort("color", "The color.")]
		private OutputPort<Color> color = new OutputPort<Color>();

		protected override void OnExecuted()
		{
			SpriteRenderer spriteRendererVal = spriteRenderer.GetValue();

			// With no renderer, or a destroyed one, the output falls back to Color.white (1,1,1,1)
			// instead of keeping the previous value.
			if(spriteRendererVal != null)
				color.Value = spriteRendererVal.color;

			else
				color.Value = Color.white;

			SetAsDone();
		}
	}
}
