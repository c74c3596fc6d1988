// Part of the Unity stand-in: the QueueMode enum.
namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}
}
