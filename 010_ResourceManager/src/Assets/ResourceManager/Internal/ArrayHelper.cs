/*
 * Appends or removes one element of a reference-type array by copying into a new array one longer
 * or shorter, then hands the new array back through the ref parameter so the caller's variable
 * points to it; a separate helper sorts an array in place unless it is null.
 */
using System;

namespace ResourceManager
{
    internal static class ArrayHelper
    {
        /// <summary>
        /// A null array becomes a one-element array; otherwise a length-2 array becomes length 3
        /// with the item at index 2.
        /// </summary>
        internal static void AddToArray<T>(ref T[] array, T item) where T : class
        {
            if (array == null)
            {
                array = new T[] { item };
                return;
            }

            T[] newArray = new T[array.Length + 1];
            for (int i = 0; i < array.Length; i++)
            {
                newArray[i] = array[i];
            }

            newArray[array.Length] = item;
            array = newArray;
        }

        internal static void RemoveFromArray<T>(ref T[] array, int index) where T : class
        {
            // A null array or out-of-range index leaves the array unchanged without throwing.
            if (array == null || index < 0 || index >= array.Length)
            {
                return;
            }

            if (array.Length > 1)
            {
                T[] newArray = new T[array.Length - 1];
                for (int i = 0; i < index; i++)
                {
                    newArray[i] = array[i];
                }

                // Later elements shift down one slot, so removing index 1 from [a,b,c] gives
                // [a,c].
                for (int i = index + 1; i < array.Length; i++)
                {
                    newArray[i - 1] = array[i];
                }

                array = newArray;
            }
            else
            {
                // Removing the sole element leaves an empty array rather than null.
                array = new T[] { };
            }
        }

        internal static bool RemoveFromArray<T>(ref T[] array, T item) where T : class
        {
            bool result = false;
            if (array != null)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    // Because T is a class, == compares references here, and the break means only
                    // the first match is removed.
                    if (array[i] == item)
                    {
                        RemoveFromArray(ref array, i);
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        internal static void SafeSortArray<T>(T[] array, Comparison<T> comparison)
        {
            if (array == null)
            {
                return;
            }

            Array.Sort(array, comparison);
        }
    }
}
