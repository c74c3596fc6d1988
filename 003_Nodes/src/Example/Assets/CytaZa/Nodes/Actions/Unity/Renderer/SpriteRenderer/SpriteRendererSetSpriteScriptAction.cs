/*
 * Graph action node that assigns the sprite from its input port to a sprite renderer's sprite
 * property and then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Renderer/SpriteRenderer/Set SpriteRenderer Sprite", "Sets the sprite of a sprite renderer.", UnityDocsFunction = "SpriteRenderer-sprite")]
	internal sealed class SpriteRendererSetSpriteScriptAction : ScriptAction
	{
		/// <summary>
		/// The sprite renderer.
		/// </summary>
		[ScriptPort("spriteRenderer", "The sprite renderer.")]
		private InputPort<SpriteRenderer> spriteRenderer = new InputPort<SpriteRenderer>();

		/// <summary>
		/// The sprite to set.
		/// </summary>
		[ScriptPort("sprite", "The sprite to set.")]
		private InputPort<Sprite> sprite = new InputPort<Sprite>();

		protected override void OnExecuted()
		{
			SpriteRenderer spriteRendererVal = spriteRenderer.GetValue();

			// Only the renderer is tested for null or destroyed; a null sprite value is passed
			// through as is, and SetAsDone runs either way.
			if(spriteRendererVal != null)
				spriteRendererVal.sprite = sprite.GetValue();

			SetAsDone();
		}
	}
}
