// Part of the Unity stand-in: stands in for UnityEngine.Texture2D, a texture that holds its size.
namespace UnityEngine
{
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
