// Part of the Unity stand-in: stands in for more of UnityEngine.RenderTexture: its settings and the pool of temporary ones; nothing is drawn into them.
namespace UnityEngine
{
	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth)
		{
			this.format = format;
		}

		public RenderTextureFormat format { get; set; } = RenderTextureFormat.ARGB32;
		public bool useMipMap { get; set; }
		public bool IsCreated() { return m_Created; }

		private bool m_Created;

		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1);
		}

		/// <summary>
		/// Always a new texture, ignoring readWrite and antiAliasing, where Unity reuses pooled
		/// ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
		{
			RenderTexture texture = new RenderTexture(width, height, depthBuffer, format, readWrite);
			texture.Create();
			return texture;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			// Releases it; Unity pools it instead.
			if (temp != null) temp.Release();
		}
	}
}
