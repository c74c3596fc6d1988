/*
 * Script event fed from OnCollisionStay2D. Invoke stores the Collision2D in the collision output,
 * then raises the event so the flow reads this contact. While IsBusy is true, the call is dropped
 * and the output keeps its earlier value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Collision Stay 2D", "This event occurs whenever this component has its OnCollisionStay2D method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "Collider2D.OnCollisionStay2D")]
	internal sealed class OnUnityCollisionStay2DScriptEvent : ScriptEvent
	{
		[ScriptPort("collision", "The collision data.")]
		private OutputPort<Collision2D> collision = new OutputPort<Collision2D>();

		internal void Invoke(Collision2D collision)
		{
			if(!IsBusy)
			{
				this.collision.Value = collision;

				OnEventOccured();
			}
		}
	}
}
