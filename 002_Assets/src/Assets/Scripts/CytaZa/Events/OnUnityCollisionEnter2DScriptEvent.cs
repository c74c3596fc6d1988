/*
 * Script event fed from OnCollisionEnter2D. Invoke stores the Collision2D in the collision output,
 * then raises the event so the flow reads this contact. While IsBusy is true, the call is dropped
 * and the output keeps its earlier value.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Collision Enter 2D", "This event occurs whenever this component has its OnCollisionEnter2D method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "Collider2D.OnCollisionEnter2D")]
	internal sealed class OnUnityCollisionEnter2DScriptEvent : ScriptEvent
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
