/*
 * Writes the current UnityEngine.Application.internetReachability value, a NetworkReachability
 * enum, to the result port and then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Application/Get/Get InternetReachability", "Returns the internet reachability for the application.", UnityDocsFunction = "Application-internetReachability")]
	sealed class ApplicationGetInternetReachability : ScriptAction
	{
		[ScriptPort("internetReachability", "The internet reachability.")]
		OutputPort<NetworkReachability> result = new OutputPort<NetworkReachability>();

		protected override void OnExecuted()
        {
            // This reports the kind of network the device can use, not whether a given host can
            // actually be reached.
            result.Value = UnityEngine.Application.internetReachability;
            SetAsDone();
        }
    }
}
