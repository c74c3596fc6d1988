// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.BaseEventData, the data an event system passes to a handler.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}
}
