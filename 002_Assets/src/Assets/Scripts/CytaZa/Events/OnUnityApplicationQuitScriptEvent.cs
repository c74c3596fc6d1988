/*
 * Script event raised when a component's OnApplicationQuit is called. It carries no outputs, and
 * Invoke fires the event only while IsBusy is false, so overlapping calls are ignored.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Application Quit", "This event occurs whenever this component has its OnApplicationQuit method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnApplicationQuit")]
	internal sealed class OnUnityApplicationQuitScriptEvent : ScriptEvent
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
