/*
 * Reads UnityEngine.Application.targetFrameRate into the result port and calls SetAsDone in the
 * same call.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get TargetFrameRate", "Gets the target frame rate for the application.", UnityDocsFunction = "Application-targetFrameRate")]
	sealed class ApplicationGetTargetFrameRate : ScriptAction
	{
		[ScriptPort("targetFrameRate", "The target frame rate.")]
		OutputPort<int> result = new OutputPort<int>();

		protected override void OnExecuted()
        {
            // The default of -1 means the platform's own frame rate is used.
            result.Value = UnityEngine.Application.targetFrameRate;
            SetAsDone();
        }
    }
}
