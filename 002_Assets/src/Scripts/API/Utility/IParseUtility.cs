/*
 * Looks up a UnityEngine.Object by integer index, not a System.Object.
 */
using UnityEngine;

namespace CytaZa
{
    public interface IParseUtility
    {
        Object FindObjectByIndex(int index);
    }
}
