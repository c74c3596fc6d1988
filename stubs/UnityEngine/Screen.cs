// Part of the Unity stand-in: Screen's mode, orientation, autorotation, resolution, dpi and sleep timeout: kept as set
// (SetResolution sets EngineHost.ScreenWidth/Height, the size Screen reports). Host setting: EngineHost.ScreenDpi (default 96).
using System;

namespace UnityEngine
{
	public static partial class Screen
	{
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static float dpi => EngineHost.ScreenDpi;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			EngineHost.ScreenWidth = width;
			EngineHost.ScreenHeight = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static partial class EngineHost
	{
		public static float ScreenDpi = 96f;
	}
}
