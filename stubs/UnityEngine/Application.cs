// Part of the Unity stand-in: more of Application: the temporary cache folder, the frame rate target, version, licence
// query, URL opening and reachability.
// Host settings (plain statics, not reset by EngineHost.Reset):
//   EngineHost.InternetReachability  what Application.internetReachability reports (default ReachableViaLocalAreaNetwork)
//   EngineHost.OpenedURLs            the URLs Application.OpenURL was asked to open, in order (nothing is opened)
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		/// <summary>The frame rate the game asks for (-1: the platform's default); kept as set, the host runs the frames.</summary>
		public static int targetFrameRate { get; set; } = -1;
		public static string unityVersion => "2019.4.0f1";
		public static NetworkReachability internetReachability => EngineHost.InternetReachability;

		/// <summary>A folder for temporary files: &lt;temp&gt;/UnityStandIn/TemporaryCache, created on use.</summary>
		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "UnityStandIn", "TemporaryCache");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>There is no licence behind the stand-in.</summary>
		public static bool HasProLicense() { return false; }

		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }
	}

	public static partial class EngineHost
	{
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
	}
}
