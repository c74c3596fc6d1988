/*
 * Script event fed from OnTriggerExit. Invoke stores the other 3D Collider in the other output,
 * then raises the event so the flow can read it. While IsBusy is true, the call is dropped and the
 * output keeps its old value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Trigger Exit", "This event occurs whenever this component has its OnTriggerExit method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnTriggerExit")]
	internal sealed class OnUnityTriggerExitScriptEvent : ScriptEvent
	{
		[ScriptPort("other", "The other collider.")]
		private OutputPort<Collider> other = new OutputPort<Collider>();

		internal void Invoke(Collider other)
		{
			if(!IsBusy)
			{
				this.other.Value = other;

				OnEventOccured();
			}
		}
	}
}
