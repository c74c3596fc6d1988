// Part of the Unity stand-in: stands in for more of UnityEngine.Screen: setting the resolution, which becomes the size Screen reports (EngineHost.ScreenWidth/ScreenHeight).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
		}
	}
}
