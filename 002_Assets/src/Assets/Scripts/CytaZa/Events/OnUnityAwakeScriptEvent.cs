/*
 * Script event raised from a component's Awake call. It has no outputs, and Invoke skips the call
 * entirely whenever IsBusy is true.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Awake", "This event occurs whenever this component has its Awake method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.Awake")]
	internal sealed class OnUnityAwakeScriptEvent : ScriptEvent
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
