// Part of the Unity stand-in: stands in for UnityEngine.QualitySettings, kept as set.
namespace UnityEngine
{
	public static partial class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}
}
