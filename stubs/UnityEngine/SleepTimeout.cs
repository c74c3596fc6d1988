// Part of the Unity stand-in: SleepTimeout, the constant values of Screen.sleepTimeout.
namespace UnityEngine
{
	public sealed partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
