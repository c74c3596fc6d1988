// Part of the Unity stand-in: stands in for more of UnityEngine.Application (the temporary cache folder, the target frame rate).
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		/// <summary>The frame rate the game asks for (-1: the platform's default); kept as set, the host runs the frames.</summary>
		public static int targetFrameRate { get; set; } = -1;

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
	}
}
