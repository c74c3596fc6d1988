// Part of the Unity stand-in: the PlayMode enum.
namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
