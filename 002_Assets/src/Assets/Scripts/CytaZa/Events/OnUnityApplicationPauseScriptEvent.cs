/*
 * Script event fed from a component's OnApplicationPause call. Invoke writes the pause flag to the
 * pauseStatus output, then raises the event so the flow can read it. While IsBusy is true, the
 * call is dropped and the output keeps its old value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Application Pause", "This event occurs whenever this component has its OnApplicationPause method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnApplicationPause")]
	internal sealed class OnUnityApplicationPauseScriptEvent : ScriptEvent
	{
		[ScriptPort("pauseStatus", "The pause status. True = paused, False = unpaused.")]
		private OutputPort<bool> pauseStatus = new OutputPort<bool>();

		internal void Invoke(bool pauseStatus)
		{
			if(!IsBusy)
			{
				this.pauseStatus.Value = pauseStatus;

				OnEventOccured();
			}
		}
	}
}
