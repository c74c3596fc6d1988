// Part of the Unity stand-in: CanvasRenderer, the colour, alpha, material and texture a UI element is drawn with (nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed partial class CanvasRenderer : Component
	{
		private Color m_Color = Color.white;
		private Material m_Material;
		private Texture m_Texture;

		public void SetColor(Color color) { m_Color = color; }
		public Color GetColor() { return m_Color; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }
		public float GetAlpha() { return m_Color.a; }
		public void SetMaterial(Material material, Texture texture) { m_Material = material; m_Texture = texture; }
		public Material GetMaterial() { return m_Material; }

		/// <summary>Drops what the renderer would draw: its material and texture.</summary>
		public void Clear() { m_Material = null; m_Texture = null; }

		public bool hasRectClipping { get; private set; }
		/// <summary>The depth among all UI elements, set when a canvas draws it: -1 here, as nothing is drawn.</summary>
		public int absoluteDepth => -1;
		/// <summary>The depth within its canvas, set when a canvas draws it: -1 here, as nothing is drawn.</summary>
		public int relativeDepth => -1;
	}
}
