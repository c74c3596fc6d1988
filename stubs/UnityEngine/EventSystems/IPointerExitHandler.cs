// Part of the Unity stand-in: stands in for UnityEngine.EventSystems.IPointerExitHandler, the handler of the pointer leaving an object.
namespace UnityEngine.EventSystems
{
	public partial interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
