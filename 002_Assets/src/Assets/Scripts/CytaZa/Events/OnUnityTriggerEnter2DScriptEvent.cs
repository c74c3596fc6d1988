/*
 * Script event fed from OnTriggerEnter2D. Invoke stores the other Collider2D in the other output,
 * then raises the event so the flow can read it. While IsBusy is true, the call is dropped and the
 * output keeps its old value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Trigger Enter 2D", "This event occurs whenever this component has its OnTriggerEnter2D method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnTriggerEnter2D")]
	internal sealed class OnUnityTriggerEnter2DScriptEvent : ScriptEvent
	{
		[ScriptPort("other", "The other collider.")]
		private OutputPort<Collider2D> other = new OutputPort<Collider2D>();

		internal void Invoke(Collider2D other)
		{
			if(!IsBusy)
			{
				this.other.Value = other;

				OnEventOccured();
			}
		}
	}
}
