/*
 * Writes the current UnityEngine.Application.platform value, a RuntimePlatform enum, to the result
 * port and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get Application Platform", "Returns the runtime platform used by the application.", UnityDocsFunction = "Application-platform")]
	sealed class ApplicationGetPlatform : ScriptAction
	{
		[ScriptPort("platform", "The runtime platform.")]
		OutputPort<RuntimePlatform> result = new OutputPort<RuntimePlatform>();

		protected override void OnExecuted()
        {
            // Inside the editor this gives an editor platform value, not the build target.
            result.Value = UnityEngine.Application.platform;
            SetAsDone();
        }
    }
}
