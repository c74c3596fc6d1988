/*
 * Branches on whether two objects are the same reference, using System.Object's == operator.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Verifies if two raw objects are the same.
    /// </summary>
    [ScriptNode("Actions/Logics/Raw Object Equals", "Verifies if two raw objects are the same.")]
    internal sealed class RawObjectEqualsScriptAction : BranchScriptAction
    {
        [ScriptPort("objA", "The object to compare.")]
        InputPort<System.Object> objA = new InputPort<System.Object>();
        /// <summary>
        /// objB may be null; a null objA then matches it and takes the true path.
        /// </summary>
        [AllowNull]
        [ScriptPort("objB", "The object to compare with.")]
        InputPort<System.Object> objB = new InputPort<System.Object>();

        protected override void OnExecuted()
        {
            var valA = objA.GetValue();
            var valB = objB.GetValue();

            // This compares references, so two separately boxed values such as 5 and 5 take the
            // false path.
            if (valA == valB)
                ExecuteOnTrue();
            else
                ExecuteOnFalse();
        }
    }
}
