// Part of the Unity stand-in: stands in for UnityEngine.Texture2D, a texture that holds its size and pixels (white until set) and samples them.
namespace UnityEngine
{
	public partial class Texture2D : Texture
	{
		private Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		private Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != width * height)
				{
					m_Pixels = new Color[width * height];
					for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
				}
				return m_Pixels;
			}
		}

		public void SetPixels(Color[] colors) { System.Array.Copy(colors, Pixels, Pixels.Length); }
		public Color GetPixel(int x, int y) { return Pixels[Wrap(y, height) * width + Wrap(x, width)]; }

		/// <summary>The colour at normalized (u, v), blended between the four nearest pixels, outside 0..1 wrapped by wrapMode.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.LerpUnclamped(bottom, top, fy);
		}

		private int Wrap(int i, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat) return ((i % size) + size) % size;
			return i < 0 ? 0 : i >= size ? size - 1 : i;
		}
	}
}
