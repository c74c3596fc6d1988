/*
 * Outputs the unit-length version of an input 3D vector and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Normalize Vector3",
        "Normalizes a 3D vector.",
        UnityDocsFunction = "Vector3-normalized")]
    internal sealed class NormalizeVec3ScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input vector.")]
        private InputPort<Vector3> input = new InputPort<Vector3>();

        [ScriptPort("result", "The normalized vector result.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            // (0,3,4) becomes (0,0.6,0.8); Unity returns the zero vector for a vector too short to
            // normalize.
            result.Value = input.GetValue().normalized;
            SetAsDone();
        }
    }
}
