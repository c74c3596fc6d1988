/*
 * Graph action node that reads a sprite renderer from its input port and writes its current sprite
 * to the sprite output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/SpriteRenderer/Get SpriteRenderer Sprite", "Returns the sprite of a sprite renderer.", UnityDocsFunction = "SpriteRenderer-sprite")]
	internal sealed class SpriteRendererGetSpriteScriptAction : ScriptAction
	{
		/// <summary>
		/// The sprite renderer.
		/// </summary>
		[ScriptPort("spriteRenderer", "The sprite renderer.")]
		private InputPort<SpriteRenderer> spriteRenderer = new InputPort<SpriteRenderer>();

		/// <summary>
		/// The sprite.
		/// </summary>
		[ScriptPort("sprite", "The sprite.")]
		private OutputPort<Sprite> sprite = new OutputPort<Sprite>();

		protected override void OnExecuted()
		{
			SpriteRenderer spriteRendererVal = spriteRenderer.GetValue();

			// With no renderer, or a destroyed one, the output is set to null explicitly, so a
			// sprite from an earlier run is not left behind.
			if(spriteRendererVal != null)
				sprite.Value = spriteRendererVal.sprite;

			else
				sprite.Value = null;

			SetAsDone();
		}
	}
}
