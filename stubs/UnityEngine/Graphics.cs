// Part of the Unity stand-in: stands in for UnityEngine.Graphics: Blit copies a texture through a material's pass on the GPU; nothing is drawn here.
namespace UnityEngine
{
	public static partial class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}
}
