/*
 * Branches on whether two Unity objects are equal, using UnityEngine.Object's == operator. That
 * operator also treats a destroyed object as equal to null.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Verifies if two objects are the same.
    /// </summary>
    [ScriptNode("Actions/Logics/Object Equals", "Verifies if two objects are the same.")]
    internal sealed class ObjectEqualsScriptAction : BranchScriptAction
    {
        [ScriptPort("objA", "The object to compare.")]
        InputPort<UnityEngine.Object> objA = new InputPort<UnityEngine.Object>();
        /// <summary>
        /// objB may be null, so comparing objA with an empty objB tests whether objA is missing or
        /// destroyed.
        /// </summary>
        [AllowNull]
        [ScriptPort("objB", "The object to compare with.")]
        InputPort<UnityEngine.Object> objB = new InputPort<UnityEngine.Object>();

        protected override void OnExecuted()
        {
            UnityEngine.Object valA = objA.GetValue();
            UnityEngine.Object valB = objB.GetValue();

            // This is the overloaded Unity equality, not plain reference comparison.
            if (valA == valB)
                ExecuteOnTrue();
            else
                ExecuteOnFalse();
        }
    }
}
