// Part of the Unity stand-in: stands in for UnityEngine.SpriteRenderer; it keeps the sprite, nothing is rendered.
namespace UnityEngine
{
	public sealed partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
