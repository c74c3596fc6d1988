/*
 * Outputs the position of the first element equal to the item, using Array.IndexOf, or -1 when the
 * array is null, empty or lacks the item.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Index Of", "Returns the index of an item in an array.")]
	sealed class ArrayIndexOfScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowNull]
		[ScriptPort("item", "The item to find.")]
		DynamicInputPort item = new DynamicInputPort();

		[ScriptPort("index", "The index the item was found at. Returns -1 if not found.")]
		OutputPort<int> index = new OutputPort<int>();

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			if (arr != null && arr.Length > 0)
			{
				var itm = item.GetValue();
				// Only the first match counts: for [4, 7, 7] and item 7 the result is 1.
				index.Value = Array.IndexOf(arr, itm);
			}
			else
			{
				index.Value = -1;
			}
			SetAsDone();
		}

	}

}
