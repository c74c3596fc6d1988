/*
 * Reports whether an item occurs in an array, using Array.IndexOf and its default equality check,
 * and outputs false for a null or empty array.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Contains", "Returns if an item exists in the array.")]
	sealed class ArrayContainsScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowNull]
		[ScriptPort("item", "The item to find.")]
		DynamicInputPort item = new DynamicInputPort();

		[ScriptPort("result", "If the item was found.")]
		OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			// The empty check returns early without reading the item port; IndexOf would give -1
			// anyway.
			if (arr != null && arr.Length > 0)
			{
				var itm = item.GetValue();
				var index = Array.IndexOf(arr, itm);
				result.Value = (index != -1);
			}
			else
			{
				result.Value = false;
			}
			SetAsDone();
		}

	}

}
