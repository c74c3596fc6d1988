/*
 * Script event that fires on each frame the key with raw KeyCode value 10 goes down, then always
 * runs the base update for that frame.
 */
using UnityEngine;
using CytaZa;

[ScriptNode("Events/MiBox/MiBox Enter Key Event", "An event that occurs at a specific key press.")]
public sealed class MiBoxEnterKeyScriptEvent : ScriptEvent
{
	private const KeyCode MiBoxEnterKey = (KeyCode)10;

	public override void Update(float dt)
	{
		if (Input.GetKeyDown(MiBoxEnterKey))
		{
			OnEventOccured();
		}

		base.Update(dt);
	}
}
