// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.ISubmitHandler, a UI element that reacts to submit.
namespace UnityEngine.EventSystems
{
	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}
}
