/*
 * Writes a value into a writeable variable, and retypes the value port to the variable's input
 * type so that only matching values are connected.
 */
namespace CytaZa
{
	[ScriptNode("Actions/CytaZa/Variables/Set Variable Value", "Sets the value of a variable.")]
	sealed class SetVariableValueScriptAction : ScriptAction
	{
		[WriteableVarOnly]
		[ScriptPort("variable", "The variable to set value of.")]
		InputPort<IScriptVariable> variable = new InputPort<IScriptVariable>();

		[AllowNull]
		[ScriptPort("value", "The value to set.")]
		DynamicInputPort setValue = new DynamicInputPort();

		/// <summary>
		/// Without a variable, the value port accepts object, so it can be connected before a
		/// variable is chosen.
		/// </summary>
		protected override void OnModified()
		{
			var var = variable.GetValue();
			if (var != null)
				setValue.ChangeType(var.InputType);
			else
				setValue.ChangeType(typeof(object));
		}

		protected override void OnExecuted()
		{
			var var = variable.GetValue();
			var val = setValue.GetValue();
			// With no variable, the value is still read but discarded, and the node finishes
			// normally.
			if (var != null)
			{
				var.SetValue(val);
			}
			SetAsDone();
		}

	}

}
