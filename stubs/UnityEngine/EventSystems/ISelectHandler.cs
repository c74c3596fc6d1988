// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.ISelectHandler, a UI element told when the event system selects it.
namespace UnityEngine.EventSystems
{
	public partial interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
