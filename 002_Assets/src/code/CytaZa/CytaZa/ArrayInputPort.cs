/*
 * Keeps a list of items in the port's inline default array. Every add or remove builds a new array
 * and assigns it through DefaultValue. That setter in InputPort<T> first runs ResetPort, so any
 * item edit also drops a bound variable or output port and marks the parent node as modified. An
 * empty list is held as null.
 */
using System.Collections.Generic;

namespace CytaZa
{
/// <summary>
/// Input port that only accepts arrays of the specific type.
/// </summary>
public class ArrayInputPort<T> : InputPort<T[]>
{
// ========================================================================== //

    public override bool IsArray { get { return true; } }

    /// <summary>
    /// A null array counts as zero items.
    /// </summary>
    public int ItemCount { get { return (DefaultValue != null) ? DefaultValue.Length : 0; } }

    // ========================================================================== //

    public void AddItem(T item)
    {
        T[] arr = DefaultValue;
        if (arr != null) {
            // Arrays cannot grow in place, so the items are copied into a new array one slot
            // longer. For example, [a,b] plus c gives [a,b,c] of length 3.
            T[] newArr = new T[arr.Length + 1];
            for (int i = 0; i < arr.Length; ++i) {
                newArr[i] = arr[i];
            }
            newArr[arr.Length] = item;
            DefaultValue = newArr;
        } else {
            // Also covers the first add after a removal that left the array null.
            DefaultValue = new T[] { item };
        }
    }

    public void RemoveItem(T item)
    {
        T[] arr = DefaultValue;
        if (arr != null) {
            List<T> lst = new List<T>(arr);
            // List.Remove drops only the first equal element. If nothing matches, DefaultValue is
            // never assigned, so any binding stays in place.
            if (lst.Remove(item)) {
                // Removing the last item stores null rather than an empty array.
                if (lst.Count > 0) DefaultValue = lst.ToArray();
                else DefaultValue = null;
            }
        }
    }

    public void RemoveItemAt(int index)
    {
        T[] arr = DefaultValue;
        if (arr != null) {
            // An index outside 0..Length-1 is ignored, with no exception and no change.
            if (index >= 0 && index < arr.Length) {
                List<T> lst = new List<T>(arr);
                lst.RemoveAt(index);
                if (lst.Count > 0) DefaultValue = lst.ToArray();
                else DefaultValue = null;
            }
        }
    }

    public T GetItem(int index)
    {
        T[] arr = DefaultValue;
        if (arr != null) {
            if (index >= 0 && index < arr.Length) {
                return arr[index];
            }
        }
        // Returned both for a null array and for a bad index, so it cannot be told apart from a
        // stored default item.
        return default(T);
    }

    public override string ToString()
    {
        if (HasDefaultValue) {
            T[] arr = DefaultValue;
            // A null array and an empty array both show as "[]".
            if (arr != null && arr.Length != 0) {
                return displayName + "[...]";
            } else {
                return displayName + "[]";
            }
        } else {
            return base.ToString();
        }
    }
}
}
