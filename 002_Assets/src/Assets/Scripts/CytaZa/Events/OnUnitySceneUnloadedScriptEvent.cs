/*
 * Script event fed by the scene manager's sceneUnloaded notification. Invoke stores the unloaded
 * Scene in the scene output, then raises the event. While IsBusy is true, the call is dropped and
 * the output keeps its old value.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Scene Unloaded", "This event occurs whenever a scene has been unloaded.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "SceneManagement.SceneManager-sceneUnloaded")]
	internal sealed class OnUnitySceneUnloadedScriptEvent : ScriptEvent
	{
		[ScriptPort("scene", "The unloaded scene.")]
		private OutputPort<Scene> scene = new OutputPort<Scene>();

		internal void Invoke(Scene scene)
		{
			if(!IsBusy)
			{
				this.scene.Value = scene;

				OnEventOccured();
			}
		}
	}
}
