/*
 * Appends one item to an array by allocating a new array one slot longer, copying the old elements
 * and writing the item into the final slot, so the input array itself is not modified. When no
 * array is connected, it builds a one-element array of the chosen item type; with no type either,
 * the result is null.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Add Item", "Adds an item to an array.")]
	sealed class ArrayAddItemScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[ScriptPort("itemType", "The item type.")]
		InputPort<Type> itemType = new InputPort<Type>();

		[AllowNull]
		[ScriptPort("item", "The item to add.")]
		DynamicInputPort item = new DynamicInputPort();

		[ScriptPort("result", "The resulting array.")]
		DynamicOutputPort result = new DynamicOutputPort(true);

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			var itm = item.GetValue();
			if (arr != null)
			{
				// For a 3-element input, lastSlot is 3: the copy fills indices 0 to 2 and the item
				// lands at index 3.
				int lastSlot = arr.Length;
				var newArr = Array.CreateInstance(itemType, arr.Length + 1);
				Array.Copy(arr, newArr, arr.Length);
				newArr.SetValue(itm, lastSlot);
				result.Value = newArr;
			}
			else
			{
				var type = itemType.GetValue();
				if (type != null)
				{
					var newArr = Array.CreateInstance(type, 1);
					newArr.SetValue(itm, 0);
					result.Value = newArr;
				}
				else
				{
					result.Value = null;
				}
			}
			SetAsDone();
		}

	}

}
