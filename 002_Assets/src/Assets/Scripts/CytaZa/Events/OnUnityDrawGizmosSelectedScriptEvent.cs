/*
 * Script event raised from a component's OnDrawGizmosSelected call. It has no outputs, and Invoke
 * skips the call entirely whenever IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Draw Gizmos Selected", "This event occurs whenever this component has its OnDrawGizmosSelected method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnDrawGizmosSelected")]
	internal sealed class OnUnityDrawGizmosSelectedScriptEvent : ScriptEvent
	{
		internal void Invoke()
		{
			if(!IsBusy)
			{
				OnEventOccured();
			}
		}
	}
}
