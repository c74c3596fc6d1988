/*
 * Script event raised from a component's OnEnable call. It has no outputs, and Invoke skips the
 * call entirely whenever IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Enable", "This event occurs whenever this component has its OnEnable method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnEnable")]
	internal sealed class OnUnityEnableScriptEvent : ScriptEvent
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
