/*
 * Script event fed from a component's LateUpdate. Invoke writes Time.deltaTime, the time of the
 * last frame, to the deltaTime output before raising the event. Calls are skipped while IsBusy is
 * true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Late Update", "This event occurs whenever this component has its LateUpdate method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.LateUpdate")]
	internal sealed class OnUnityLateUpdateScriptEvent : ScriptEvent
	{
		[ScriptPort("deltaTime", "The delta time (in seconds).")]
		private OutputPort<float> deltaTime = new OutputPort<float>();

		internal void Invoke()
		{
			if(!IsBusy)
			{
				deltaTime.Value = Time.deltaTime;

				OnEventOccured();
			}
		}
	}
}
