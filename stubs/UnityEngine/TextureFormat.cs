// Part of the Unity stand-in: stands in for UnityEngine.TextureFormat, the pixel formats of textures (Unity's values).
namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		R16 = 9,
		DXT1 = 10,
		DXT5 = 12,
		BGRA32 = 14,
		YUY2 = 21,
		DXT1Crunched = 28,
		DXT5Crunched = 29,
		PVRTC_RGB2 = 30,
		PVRTC_RGBA2 = 31,
		PVRTC_RGB4 = 32,
		PVRTC_RGBA4 = 33,
		ETC_RGB4 = 34,
		ETC2_RGB = 45,
		ETC2_RGBA1 = 46,
		ETC2_RGBA8 = 47,
		ETC_RGB4_3DS = 60,
		ETC_RGBA8_3DS = 61
	}
}
