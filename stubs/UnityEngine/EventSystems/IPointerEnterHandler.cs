// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.IPointerEnterHandler, the handler of the pointer entering an object.
namespace UnityEngine.EventSystems
{
	public partial interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
