/*
 * Supplies the per-call values inside a function run by the parallel function node: the shared
 * argument, the call index and the item for this call. OnModified retypes the two dynamic outputs
 * to the chosen types, defaulting to object, and UpdateParameters fills them before each copy
 * executes.
 */
using System;
using UnityEngine;

namespace CytaZa
{

	[ScriptNode("Actions/CytaZa/Functions/Parameters/Parallel Parameter",
		"A parameter used when calling a function in parallel.", AllowInStages = false)]
	sealed class ParallelParameterScriptNode : ScriptNode
	{
		[AllowNull]
		[ScriptPort("commonArgType", "The type of the common argument.")]
		InputPort<Type> commonArgType = new InputPort<Type>();

		[AllowNull]
		[ScriptPort("myArgType", "The type of the argument specific for us.")]
		InputPort<Type> myArgType = new InputPort<Type>();

		[ScriptPort("commonArg", "The common argument, shared with all calls.")]
		DynamicOutputPort commonArg = new DynamicOutputPort();

		[ScriptPort("index", "The index of the current call.")]
		OutputPort<int> index = new OutputPort<int>();

		[ScriptPort("myArg", "The argument specific for our call.")]
		DynamicOutputPort myArg = new DynamicOutputPort();

		/// <summary>
		/// A fixed pale green background sets this node apart from others in the editor.
		/// </summary>
		public override Color BackgroundColor
			=> new Color(0.8f, 1f, 0.8f, 1f);

		/// <summary>
		/// A value is passed through only when its runtime type fits the output's type; otherwise
		/// the output gets that type's default. With myArg typed int, the item "abc" gives the int
		/// default instead.
		/// </summary>
		internal void UpdateParameters(object commonArg, int index, object myArg)
		{
			if (commonArg != null && this.commonArg.OutputType.IsAssignableFrom(commonArg.GetType()))
				this.commonArg.Value = commonArg;
			else
				this.commonArg.Value = this.commonArg.OutputType.GetDefaultValue();
			this.index.Value = index;
			if (myArg != null && this.myArg.OutputType.IsAssignableFrom(myArg.GetType()))
				this.myArg.Value = myArg;
			else
				this.myArg.Value = this.myArg.OutputType.GetDefaultValue();
		}

		/// <summary>
		/// Null type inputs map to object, so the outputs accept any value until a type is chosen.
		/// </summary>
		protected override void OnModified()
		{
			var cArgT = commonArgType.GetValue();
			var mArgT = myArgType.GetValue();
			commonArg.ChangeType(cArgT ?? typeof(object));
			myArg.ChangeType(mArgT ?? typeof(object));
		}

	}

}
