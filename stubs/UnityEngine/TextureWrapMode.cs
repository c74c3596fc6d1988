// Part of the Unity stand-in: stands in for UnityEngine.TextureWrapMode, how a texture is sampled outside 0..1.
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}
}
