/*
 * Obsolete event node that is barred from functions and declares only a loaded level index output.
 * No code here sets that output or raises the event. The attribute points users to the scene load
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CytaZa
{
	[System.Obsolete("Please refer to using the 'On Unity Scene Load' event.")]
	[ScriptNode("Events/Unity/Level Loaded", "An event that occurs on the initialization of the stage.", AllowInFunctions = false)]
	internal sealed class LevelLoadedScriptEvent : ScriptEvent
	{
		public override float NodeWidth
		{
			get
			{
				return 150.0f;
			}
		}

		[ScriptPort("levelIndex", "The loaded level index.")]
		private OutputPort<int> levelIndex = new OutputPort<int>();
	}
}
