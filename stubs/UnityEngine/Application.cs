// Part of the Unity stand-in: stands in for more of UnityEngine.Application (the temporary cache folder).
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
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
