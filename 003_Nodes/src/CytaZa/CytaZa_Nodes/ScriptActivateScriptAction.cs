/*
 * Activates the given script activator when one is connected, and then finishes immediately.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Script/Script Activate", "Activates a script.")]
	sealed class ScriptActivateScriptAction : ScriptAction
	{
		[ScriptPort("script", "The script to activate.")]
		InputPort<ScriptActivator> script = new InputPort<ScriptActivator>();

		protected override void OnExecuted()
		{
			var scr = script.GetValue();
			if (scr != null)
				scr.Activate();
			SetAsDone();
		}

	}

}
