// Part of the Unity stand-in: stands in for UnityEngine.RenderTextureFormat, the formats of render textures.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}
}
