/*
 * Branches on whether an enum input equals a chosen value. When the node is edited, the
 * compareValue port is retyped to the input's runtime enum type, so the value picked has that
 * enum's type. At execution, a null input always takes the false path.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Branches in two separate paths.
    /// </summary>
    [ScriptNode("Actions/Logics/Enum Branch", "Branches in two separate paths.")]
    internal sealed class EnumBranchScriptAction : BranchScriptAction
    {
        [ScriptPort("enum", "The enumeration input.")]
        InputPort<System.Enum> input = new InputPort<System.Enum>();
        [ScriptPort("compareValue", "The enumeration value to compare with.")]
        DynamicInputPort compareValue = new DynamicInputPort();

        /// <summary>
        /// With no input value, compareValue falls back to the general System.Enum type.
        /// </summary>
        protected override void OnModified()
        {
            var val = input.GetValue();
            if (val != null)
                compareValue.ChangeType(val.GetType());
            else
                compareValue.ChangeType(typeof(System.Enum));
        }

        protected override void OnExecuted()
        {
            var val = input.GetValue();
            if (val != null)
            {
                var comp = compareValue.GetValue();
                // Enum.Equals needs both the same enum type and the same value. A value of another
                // enum type with the same number compares unequal.
                if (val.Equals(comp))
                    ExecuteOnTrue();
                else
                    ExecuteOnFalse();
            }
            else
                ExecuteOnFalse();
        }
    }
}
