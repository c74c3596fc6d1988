/*
 * Removes the element at an index and outputs a new, shorter array, leaving the input array
 * untouched. A null array gives null, and an out-of-range index returns the same array instance
 * unchanged.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Remove At", "Removes an item from an array at a specific index.")]
	sealed class ArrayRemoveAtScriptAction : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowOnlyPositive]
		[ScriptPort("index", "The index to remove.")]
		InputPort<int> index = new InputPort<int>();

		[ScriptPort("result", "The resulting array.")]
		DynamicOutputPort result = new DynamicOutputPort(true);

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			var idx = index.GetValue();
			if (arr != null)
			{
				result.Value = RemoveAtIndex(arr, idx);
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}

		/// <summary>
		/// The copy is built in two parts around the removed slot. For length 5 and index 2,
		/// elements 0 to 1 are copied to 0 to 1, then elements 3 to 4 are copied to 2 to 3.
		/// </summary>
		Array RemoveAtIndex(Array array, int index)
		{
			if (index >= 0 && index < array.Length)
			{
				var newArr = Array.CreateInstance(array.GetType().GetElementType(), array.Length - 1);
				// These guards skip a zero-length copy when the first or last slot is removed.
				if (index > 0)
				{
					Array.Copy(array, 0, newArr, 0, index);
				}
				if (index < array.Length - 1)
				{
					Array.Copy(array, index + 1, newArr, index, array.Length - index - 1);
				}
				return newArr;
			}
			else
			{
				return array;
			}
		}

	}

}
