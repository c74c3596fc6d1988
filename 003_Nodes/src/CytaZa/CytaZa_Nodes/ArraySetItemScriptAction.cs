/*
 * Overwrites one element of the input array in place at the given index; no new array is produced.
 */
using System;
using UnityEngine;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Set Item", "Sets an item in an array at a specified index.")]
	sealed class ArraySetItemScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowOnlyPositive]
		[ScriptPort("index", "The index in the array to retrieve.")]
		InputPort<int> index = new InputPort<int>();

		[ScriptPort("item", "The item to set.")]
		DynamicInputPort item = new DynamicInputPort();

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			if (arr != null && arr.Length > 0)
			{
				int dIndex = index.GetValue();
				// A null or empty array, or an index outside 0 to Length-1, silently does nothing
				// apart from finishing the node.
				if (dIndex >= 0 && dIndex < arr.Length)
				{
					arr.SetValue(item.GetValue(), dIndex);
				}
			}
			SetAsDone();
		}

	}

}
