/*
 * Outputs the name of the active scene and calls SetAsDone in the same call.
 */
using UnityEngine.SceneManagement;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get LoadedLevelName", "Returns the name of the currently loaded level.", UnityDocsFunction = "Application-loadedLevelName")]
	sealed class ApplicationGetLoadedLevelName : ScriptAction
	{
		[ScriptPort("loadedLevelName", "The name of the loaded level.")]
		OutputPort<string> result = new OutputPort<string>();

		protected override void OnExecuted()
        {
            // When several scenes are loaded additively, only the active scene's name is returned.
            result.Value = SceneManager.GetActiveScene().name;
            SetAsDone();
        }
    }
}
