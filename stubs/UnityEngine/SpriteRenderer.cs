// Part of the Unity stand-in: SpriteRenderer, its sprite and colour.
using System;

namespace UnityEngine
{
	public sealed partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
