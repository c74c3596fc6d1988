/*
 * Outputs an array's element count, treating a null array as length 0.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Length", "Returns the length of an array.")]
	class ArrayLengthScriptAction : ScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[ScriptPort("length", "The length of the array.")]
		OutputPort<int> length = new OutputPort<int>();

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			// Null maps to 0, so downstream loops see an empty sequence rather than a missing
			// value.
			if (arr != null)
			{
				length.Value = arr.Length;
			}
			else
			{
				length.Value = 0;
			}
			SetAsDone();
		}

	}

}
