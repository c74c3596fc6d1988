/*
 * Script event fed by the scene manager's sceneLoaded notification. Invoke stores the loaded Scene
 * and its LoadSceneMode in two outputs, then raises the event. While IsBusy is true, the whole
 * call is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using CytaZa;

namespace CytaZa
{
	[ScriptNode("Events/Unity/Component/On Unity Scene Loaded", "This event occurs whenever a scene has been loaded.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne, UnityDocsFunction = "SceneManagement.SceneManager-sceneLoaded")]
	internal sealed class OnUnitySceneLoadedScriptEvent : ScriptEvent
	{
		[ScriptPort("scene", "The loaded scene.")]
		private OutputPort<Scene> scene = new OutputPort<Scene>();

		[ScriptPort("mode", "The loaded scene mode.")]
		private OutputPort<LoadSceneMode> mode = new OutputPort<LoadSceneMode>();

		internal void Invoke(Scene scene, LoadSceneMode mode)
		{
			if(!IsBusy)
			{
				// Both outputs are written before OnEventOccured, so the flow reads the scene and
				// mode of this load and not of an earlier one.
				this.scene.Value = scene;
				this.mode.Value = mode;

				OnEventOccured();
			}
		}
	}
}
