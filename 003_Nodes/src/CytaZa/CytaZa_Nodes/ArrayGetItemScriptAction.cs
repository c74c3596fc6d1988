/*
 * Reads the element at a given index and writes it to a dynamic output whose type follows the
 * array's element type. A null array, an empty array, an out-of-range index and a null element all
 * produce the port's default value.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Get Item",
		"Retrieves an item from an array with a spercified index.")]
	sealed class ArrayGetItemScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowOnlyPositive]
		[ScriptPort("index", "The index in the array to retrieve.")]
		InputPort<int> index = new InputPort<int>();

		[ScriptPort("item", "The item in the array.")]
		DynamicOutputPort item = new DynamicOutputPort();

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			if (arr != null && arr.Length > 0)
			{
				int dIndex = index.GetValue();
				// The index port is marked positive-only, but this bounds check still guards
				// against out-of-range values such as 5 on a 3-element array.
				if (dIndex >= 0 && dIndex < arr.Length)
				{
					var itm = arr.GetValue(dIndex);
					if (itm != null)
					{
						item.Value = itm;
					}
					else
					{
						item.SetDefaultValue();
					}
				}
				else
				{
					item.SetDefaultValue();
				}
			}
			else
			{
				item.SetDefaultValue();
			}
			SetAsDone();
		}

	}

}
