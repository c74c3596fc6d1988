/*
 * Outputs the owner of the script linked to this node's stage, or null when no script is linked.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Script/Get Current ScriptHolder",
		"Returns the script holder responsible for executing this.")]
	sealed class GetCurrentScriptHolderScriptAction : ScriptAction
	{
		[ScriptPort("scriptHolder", "The resulting script holder.")]
		OutputPort<IScriptHolder> scriptHolder = new OutputPort<IScriptHolder>();

		protected override void OnExecuted()
		{
			// The null check keeps the node from failing when its stage runs without a linked
			// script.
			var lscript = Stage.LinkedScript;
			if (lscript != null)
				scriptHolder.Value = lscript.Owner;
			else
				scriptHolder.Value = null;
			SetAsDone();
		}

	}

}
