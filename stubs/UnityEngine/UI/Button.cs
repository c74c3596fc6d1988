// Part of the Unity stand-in: stands in for UnityEngine.UI.Button. A host clicks it by invoking onClick, as Unity's
// event system does when the button is pressed; submitting an active, interactable button invokes onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Button : Selectable, ISubmitHandler
	{
		public partial class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		/// <summary>
		/// Unlike Unity, no pressed-state transition follows.
		/// </summary>
		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}
}
