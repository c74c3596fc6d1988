/*
 * Graph action node that assigns the color from its input port to a sprite renderer's color
 * property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/SpriteRenderer/Set SpriteRenderer Color", "Sets the color of a sprite renderer.", UnityDocsFunction = "SpriteRenderer-color")]
	internal sealed class SpriteRendererSetColorScriptAction : ScriptAction
	{
		/// <summary>
		/// The sprite renderer.
		/// </summary>
		[ScriptPort("spriteRenderer", "The sprite renderer.")]
		private InputPort<SpriteRenderer> spriteRenderer = new InputPort<SpriteRenderer>();

		/// <summary>
		/// The color to set.
		/// </summary>
		[ScriptPort("color", "The color to set.")]
		private InputPort<Color> color = new InputPort<Color>();

		protected override void OnExecuted()
		{
			SpriteRenderer spriteRendererVal = spriteRenderer.GetValue();

			// Only the renderer is tested for null or destroyed; when it is missing the color
			// input is never read, and SetAsDone still runs.
			if(spriteRendererVal != null)
				spriteRendererVal.color = color.GetValue();

			SetAsDone();
		}
	}
}
