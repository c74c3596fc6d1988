using UnityEngine;
using CytaZa;

using System.Collections.Generic;
using UnityEngine.EventSystems;

[ScriptNode("Actions/UI/Is Pointer Over UI Element", "Returns if the pointer is currently over the defined UI element.")]
public class IsPointerOverUIElementScriptAction : BranchScriptAction
{
	[ScriptPort("gameObject", "GameObject to check against.")]
	private InputPort<GameObject> gameObj = new InputPort<GameObject>();

	protected override void OnExecuted()
	{
		bool status = false;

		//Set up the new Pointer Event
		EventSystem eventSystem = EventSystem.current;
		PointerEventData pointerEventData = new PointerEventData(eventSystem);
		//Set the Pointer Event Position to that of the mouse
		pointerEventData.position = Input.mousePosition;


		if (pointerEventData != null && eventSystem != null)
		{

			//Create a list of Raycast Results
			List<RaycastResult> results = new List<RaycastResult>();

			//Raycast using the Graphics Raycaster and mouse click position
			eventSystem.RaycastAll(pointerEventData, results);

			for (int i = 0; i < results.Count; i++)
			{
				if (results[i].gameObject == gameObj)
				{
					status = true;
				}
			}

			if (status)
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}
		else
		{
			ExecuteOnFalse();
		}
	}
}
