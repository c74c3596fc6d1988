/*
 * Script event fed from a component's FixedUpdate. Invoke writes Time.fixedDeltaTime, the fixed
 * physics step rather than the frame time, to deltaTime before raising the event. Calls are
 * skipped while IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Fixed Update", "This event occurs whenever this component has its FixedUpdate method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.FixedUpdate")]
	internal sealed class OnUnityFixedUpdateScriptEvent : ScriptEvent
	{
		[ScriptPort("deltaTime", "The delta time (in seconds).")]
		private OutputPort<float> deltaTime = new OutputPort<float>();

		internal void Invoke()
		{
			if(!IsBusy)
			{
				deltaTime.Value = Time.fixedDeltaTime;

				OnEventOccured();
			}
		}
	}
}
