// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.BaseEventData, the data of a UI event.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}
}
