/*
 * Two comment styles, None and Box; None is the zero default.
 */
using UnityEngine;

namespace CytaZa
{
    public enum CommentType { None, Box }
}
