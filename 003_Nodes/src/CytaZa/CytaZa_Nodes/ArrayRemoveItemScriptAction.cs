/*
 * Removes the first element equal to the given item and outputs the resulting array. When the
 * array is null, empty or lacks the item, it passes the input through instead: null stays null,
 * and otherwise the same array instance is output.
 */
using System;

namespace CytaZa
{

	[ScriptNode("Actions/Generic/Array/Array Remove Item", "Removes an item from an array.")]
	sealed class ArrayRemoveItemScriptActor : ArrayScriptAction
	{
		[ScriptPort("array", "The array.")]
		InputPort<Array> array = new InputPort<Array>();

		[AllowNull]
		[ScriptPort("item", "The item to remove.")]
		DynamicInputPort item = new DynamicInputPort();

		[ScriptPort("result", "The resulting array.")]
		DynamicOutputPort result = new DynamicOutputPort(true);

		protected override void OnExecuted()
		{
			var arr = array.GetValue();
			var itm = item.GetValue();
			if (arr != null)
			{
				if (arr.Length > 0)
				{
					// Only the first occurrence is removed: [1, 2, 1] without 1 becomes [2, 1].
					int ndx = Array.IndexOf(arr, itm);
					if (ndx != -1)
					{
						result.Value = RemoveAtIndex(arr, ndx);
					}
					else
					{
						result.Value = arr;
					}
				}
				else
				{
					result.Value = arr;
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}

		/// <summary>
		/// Builds a copy one shorter, skipping the index. Since IndexOf returned a valid position,
		/// the out-of-range branch only matters if this method is called from elsewhere.
		/// </summary>
		Array RemoveAtIndex(Array array, int index)
		{
			if (index >= 0 && index < array.Length)
			{
				var newArr = Array.CreateInstance(array.GetType().GetElementType(), array.Length - 1);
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
