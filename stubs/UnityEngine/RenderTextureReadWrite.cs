// Part of the Unity stand-in: stands in for UnityEngine.RenderTextureReadWrite, the colour space of a render texture.
namespace UnityEngine
{
	public enum RenderTextureReadWrite
	{
		Default = 0,
		Linear = 1,
		sRGB = 2
	}
}
