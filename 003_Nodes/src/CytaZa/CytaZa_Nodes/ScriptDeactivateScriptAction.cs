/*
 * Deactivates the given script activator when one is connected, and finishes at once.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Script/Script Deactivate", "Deactivates a script.")]
	sealed class ScriptDeactivateScriptAction : ScriptAction
	{
		[ScriptPort("script", "The script to deactivate.")]
		InputPort<ScriptActivator> script = new InputPort<ScriptActivator>();

		protected override void OnExecuted()
		{
			var scr = script.GetValue();
			if (scr != null)
				scr.Deactivate();
			SetAsDone();
		}

	}

}
