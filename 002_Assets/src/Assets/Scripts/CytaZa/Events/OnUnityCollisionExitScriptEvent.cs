/*
 * Script event fed from OnCollisionExit. Invoke stores the 3D Collision in the collision output,
 * then raises the event so the flow reads it. While IsBusy is true, the call is dropped and the
 * output keeps its earlier value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Collision Exit", "This event occurs whenever this component has its OnCollisionExit method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "Collider.OnCollisionExit")]
	internal sealed class OnUnityCollisionExitScriptEvent : ScriptEvent
	{
		[ScriptPort("collision", "The collision data.")]
		private OutputPort<Collision> collision = new OutputPort<Collision>();

		internal void Invoke(Collision collision)
		{
			if(!IsBusy)
			{
				this.collision.Value = collision;

				OnEventOccured();
			}
		}
	}
}
