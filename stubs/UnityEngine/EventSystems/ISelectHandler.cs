// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.ISelectHandler, the handler of an object being selected.
namespace UnityEngine.EventSystems
{
	public partial interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
