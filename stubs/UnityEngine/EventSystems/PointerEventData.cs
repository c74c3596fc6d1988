// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.PointerEventData, the data an event system passes to a handler.
namespace UnityEngine.EventSystems
{
	public partial class PointerEventData : BaseEventData
	{
	}
}
