/*
 * Writes the device language from UnityEngine.Application.systemLanguage to the result port and
 * calls SetAsDone.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get Application SystemLanguage", "Returns the system language for the current device.", UnityDocsFunction = "Application-systemLanguage")]
	sealed class ApplicationGetSystemLanguage : ScriptAction
	{
		[ScriptPort("systemLanguage", "The system language.")]
		OutputPort<UnityEngine.SystemLanguage> result = new OutputPort<UnityEngine.SystemLanguage>();

		protected override void OnExecuted()
        {
            // The result is a UnityEngine.SystemLanguage enum value, not a culture string.
            result.Value = UnityEngine.Application.systemLanguage;
            SetAsDone();
        }
    }
}
