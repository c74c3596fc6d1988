// Part of the Unity stand-in: stands in for UnityEngine.UI.Button. A host clicks it by invoking onClick, as Unity's
// event system does when the button is pressed.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Button : Selectable
	{
		public partial class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
