// Part of the Unity stand-in: stands in for UnityEngine.UI.Selectable, the base of UI controls: a UI element that the event system can select.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Selectable : MonoBehaviour, ISelectHandler
	{
		public bool interactable { get; set; } = true;

		public bool IsActive() { return isActiveAndEnabled; }

		public virtual bool IsInteractable() { return interactable; }

		/// <summary>Makes this the event system's selected object.</summary>
		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) { }
	}
}
