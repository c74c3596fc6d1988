/*
 * Writes the number of scenes listed in the build settings to the result port and calls SetAsDone.
 */
using UnityEngine.SceneManagement;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get LevelCount", "Returns the level count for the application.", UnityDocsFunction = "Application-levelCount")]
	sealed class ApplicationGetLevelCount : ScriptAction
	{
		[ScriptPort("levelCount", "The level count.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            // This counts scenes in the build settings, not loaded scenes, so loading additive
            // scenes does not change it.
            result.Value = SceneManager.sceneCountInBuildSettings;
            SetAsDone();
        }
    }
}
