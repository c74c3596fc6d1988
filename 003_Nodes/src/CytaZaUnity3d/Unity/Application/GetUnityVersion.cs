/*
 * Writes the UnityEngine.Application.unityVersion string to the result port and calls SetAsDone.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get Application UnityVersion", "Returns the unity version used for the application.", UnityDocsFunction = "Application-unityVersion")]
	sealed class ApplicationGetUnityVersion : ScriptAction
	{
		[ScriptPort("unityVersion", "The unity version used.")]
		OutputPort<string> result = new OutputPort<string>();

		protected override void OnExecuted()
        {
            // This is the engine version the player runs on, returned as a plain string.
            result.Value = UnityEngine.Application.unityVersion;
            SetAsDone();
        }
    }
}
