/*
 * Script event fed from a component's OnApplicationFocus call. Invoke writes the focus flag to the
 * focusStatus output, then raises the event so the flow can read it. While IsBusy is true, the
 * call is dropped and the output keeps its old value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Application Focus", "This event occurs whenever this component has its OnApplicationFocus method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnApplicationFocus")]
	internal sealed class OnUnityApplicationFocusScriptEvent : ScriptEvent
	{
		[ScriptPort("focusStatus", "The focus status. True = focused, False = unfocused.")]
		private OutputPort<bool> focusStatus = new OutputPort<bool>();

		internal void Invoke(bool focusStatus)
		{
			if(!IsBusy)
			{
				this.focusStatus.Value = focusStatus;

				OnEventOccured();
			}
		}
	}
}
