/*
 * Script event fed from a component's Update. Invoke writes Time.deltaTime, the duration of the
 * last frame in seconds, to the deltaTime output before raising the event. Calls are skipped while
 * IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Update", "This event occurs whenever this component has its Update method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.Update")]
	internal sealed class OnUnityUpdateScriptEvent : ScriptEvent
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
