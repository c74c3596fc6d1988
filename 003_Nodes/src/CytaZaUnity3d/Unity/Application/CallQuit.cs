/*
 * Calls UnityEngine.Application.Quit and then SetAsDone; in the Unity editor the quit call has no
 * effect.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Application Quit", "Quits the application.", UnityDocsFunction = "Application.Quit")]
	sealed class ApplicationCallQuit : ScriptAction
	{
		protected override void OnExecuted()
		{
			UnityEngine.Application.Quit();
			SetAsDone();
        }
    }
}
