/*
 * Script action that calls OnSubmit on the connected handler with a new pointer event for the
 * current EventSystem, as if the user had submitted it. It then finishes; a null handler is
 * skipped, but the action is still marked done.
 */
using UnityEngine.EventSystems;
using CytaZa;

[ScriptNode("Actions/Custom/Faked Button Submit", "")]
public class ButtonFakeSubmit : ScriptAction
{
	[ScriptPort("Button", "Button to fake OnSubmit event on.")]
	private InputPort<ISubmitHandler> button = new InputPort<ISubmitHandler>();

	protected override void OnExecuted()
	{
		ISubmitHandler fire = button.GetValue();
		if (fire != null)
		{
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			fire.OnSubmit(eventData);
		}
		SetAsDone();
	}
}
