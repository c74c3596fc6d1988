// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.IEventSystemHandler, the base of the UI event handlers.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}
}
