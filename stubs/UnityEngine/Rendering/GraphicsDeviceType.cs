// Part of the Unity stand-in: stands in for UnityEngine.Rendering.GraphicsDeviceType, the graphics API in use.
namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType
	{
		Direct3D11 = 2,
		Null = 4,
		OpenGLES2 = 8,
		OpenGLES3 = 11,
		Metal = 16,
		OpenGLCore = 17,
		Vulkan = 21
	}
}
