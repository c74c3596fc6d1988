/*
 * Reads UnityEngine.Application.dataPath into the result port and calls SetAsDone in the same
 * call.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get Application DataPath", "Returns the data path for the application.", UnityDocsFunction = "Application-dataPath")]
	sealed class ApplicationGetDataPath : ScriptAction
	{
		[ScriptPort("dataPath", "The data path for the application.")]
		OutputPort<string> result = new OutputPort<string>();

		protected override void OnExecuted()
        {
            // The value is read fresh every time the node runs and needs no input.
            result.Value = UnityEngine.Application.dataPath;
            SetAsDone();
        }
    }
}
