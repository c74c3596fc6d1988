// Part of the Unity stand-in: the AudioDataLoadState enum.
namespace UnityEngine
{
	public enum AudioDataLoadState
	{
		Unloaded = 0,
		Loading = 1,
		Loaded = 2,
		Failed = 3
	}
}
