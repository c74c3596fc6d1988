/*
 * Outputs the build index of the active scene and calls SetAsDone in the same call.
 */
using UnityEngine.SceneManagement;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get LoadedLevel", "Returns the index of the currently loaded level.", UnityDocsFunction = "Application-loadedLevel")]
	sealed class ApplicationGetLoadedLevel : ScriptAction
	{
		[ScriptPort("loadedLevel", "The index of the loaded level.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            // Only the active scene is read when several are loaded; a scene missing from the
            // build settings gives a buildIndex of -1.
            result.Value = SceneManager.GetActiveScene().buildIndex;
            SetAsDone();
        }
    }
}
