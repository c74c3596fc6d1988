/*
 * Toggle that submits itself whenever it gains selection, so selecting it also flips its state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleAutoSelect : Toggle
{
	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		OnSubmit(eventData);
	}
}
