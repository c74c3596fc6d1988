/*
 * Passes the input string to UnityEngine.Application.OpenURL and calls SetAsDone right after,
 * without waiting for any result.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Open URL", "Opens up an URL.", UnityDocsFunction = "Application.OpenURL")]
	sealed class ApplicationCallOpenURL : ScriptAction
	{
		[ScriptPort("url", "The url.")]
		InputPort<string> url = new InputPort<string>();

		protected override void OnExecuted()
		{
            var u = url.GetValue();

			// The string is passed as it is, with no checks for null or format.
			UnityEngine.Application.OpenURL(u);
			SetAsDone();
        }
    }
}
