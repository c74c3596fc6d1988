/*
 * Sets UnityEngine.Application.targetFrameRate from the input port and calls SetAsDone in the same
 * call.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Set/Set TargetFrameRate", "Sets the target frame rate for the application.", UnityDocsFunction = "Application-targetFrameRate")]
	sealed class ApplicationSetTargetFrameRate : ScriptAction
	{
		[ScriptPort("targetFrameRate", "The target frame rate.")]
		InputPort<int> targetFrameRate = new InputPort<int>();

		protected override void OnExecuted()
		{
            int _targetFrameRate = targetFrameRate.GetValue();
            // The value is not checked: -1 restores the platform default, and Unity ignores the
            // setting while vSyncCount is not zero.
            UnityEngine.Application.targetFrameRate = _targetFrameRate;
            SetAsDone();
        }
    }
}
