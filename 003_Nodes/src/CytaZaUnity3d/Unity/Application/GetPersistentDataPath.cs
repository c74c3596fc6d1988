/*
 * Reads UnityEngine.Application.persistentDataPath into the result port and calls SetAsDone in the
 * same call.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get Application PersistentDataPath", "Returns the persistent data path for the application.", UnityDocsFunction = "Application-persistentDataPath")]
	sealed class ApplicationGetPersistentDataPath : ScriptAction
	{
		[ScriptPort("persistentDataPath", "The persistent data path for the application.")]
		OutputPort<string> result = new OutputPort<string>();

		protected override void OnExecuted()
        {
            // The path depends on the platform and is read again each time the node runs, with no
            // caching.
            result.Value = UnityEngine.Application.persistentDataPath;
            SetAsDone();
        }
    }
}
