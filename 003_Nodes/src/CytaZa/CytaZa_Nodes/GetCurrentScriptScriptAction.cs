/*
 * Outputs the script linked to this node's stage, which may be null.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Script/Get Current Script",
		"Returns the script executing this.")]
	sealed class GetCurrentScriptScriptAction : ScriptAction
	{
		[ScriptPort("script", "The resulting script.")]
		OutputPort<Script> script = new OutputPort<Script>();

		protected override void OnExecuted()
		{
			script.Value = Stage.LinkedScript;
			SetAsDone();
		}

	}

}
