/*
 * Script event raised from a component's OnDrawGizmos call. It has no outputs, and Invoke skips
 * the call entirely whenever IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Draw Gizmos", "This event occurs whenever this component has its OnDrawGizmos method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnDrawGizmos")]
	internal sealed class OnUnityDrawGizmosScriptEvent : ScriptEvent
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
