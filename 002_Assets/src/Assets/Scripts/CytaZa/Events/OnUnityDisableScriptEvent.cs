/*
 * Script event raised from a component's OnDisable call. It has no outputs, and Invoke skips the
 * call entirely whenever IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Disable", "This event occurs whenever this component has its OnDisable method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnDisable")]
	internal sealed class OnUnityDisableScriptEvent : ScriptEvent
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
