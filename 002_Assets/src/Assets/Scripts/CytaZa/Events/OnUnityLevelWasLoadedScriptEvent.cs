/*
 * Obsolete event node for OnLevelWasLoaded that declares only a level index output. No code here
 * sets that output or raises the event, and the attribute points users to the scene loaded event.
 */
using System;
using UnityEngine;

using CytaZa;

namespace CytaZa
{
	[System.Obsolete("Please refer to using the new event 'On Unity Scene Loaded' instead.")]
	[ScriptNode("Events/Unity/Component/On Unity Level Was Loaded", "This event occurs whenever this component has its OnLevelWasLoaded method called.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "MonoBehaviour.OnLevelWasLoaded")]
	internal sealed class OnUnityLevelWasLoadedScriptEvent : ScriptEvent
	{
		[ScriptPort("level", "The index of the loaded level.")]
		private OutputPort<int> level = new OutputPort<int>();
	}
}
