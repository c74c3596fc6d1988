// Part of the Unity stand-in: stands in for UnityEngine.UI.Toggle: submitting an active, interactable toggle flips isOn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public partial class Toggle : Selectable, ISubmitHandler
	{
		public bool isOn { get; set; }

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}
}
