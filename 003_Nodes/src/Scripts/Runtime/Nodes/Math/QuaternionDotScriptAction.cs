/*
 * Outputs the dot product of two quaternions and marks the node done. Both inputs default to
 * identity, so an unconnected node yields 1.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Dot", "Calculates the dot product of two quaternions.", UnityDocsFunction = "Quaternion.Dot")]
    internal sealed class QuaternionDotScriptAction : ScriptAction
    {
        [ScriptPort("inputA", "The first input.")]
        private InputPort<Quaternion> inputA = new InputPort<Quaternion>(Quaternion.identity);

        [ScriptPort("inputB", "The second input.")]
        private InputPort<Quaternion> inputB = new InputPort<Quaternion>(Quaternion.identity);

        [ScriptPort("result", "The resulting dot product.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Quaternion quatA = inputA.GetValue();
            Quaternion quatB = inputB.GetValue();

            // The result depends on sign: q and -q describe the same rotation yet give -1, so an
            // equal rotation does not always produce 1.
            result.Value = Quaternion.Dot(quatA, quatB);
            SetAsDone();
        }
    }
}
