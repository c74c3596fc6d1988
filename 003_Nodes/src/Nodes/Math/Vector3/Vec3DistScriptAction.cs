/*
 * Measures the straight-line distance between two 3D positions and writes it as a float before
 * marking the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Vector3 Distance",
        "Calculates the distance between two 3D positions.",
        UnityDocsFunction = "Vector3.Distance")]
    internal sealed class Vec3DistScriptAction : ScriptAction
    {
        [ScriptPort("inputA", "The first 3D position.")]
        private InputPort<Vector3> inputA = new InputPort<Vector3>();
        [ScriptPort("inputB", "The second 3D position.")]
        private InputPort<Vector3> inputB = new InputPort<Vector3>();

        [ScriptPort("result", "The result distance.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var a = inputA.GetValue();
            var b = inputB.GetValue();

            // The magnitude of the difference equals Vector3.Distance and is never negative;
            // (1,2,3) and (4,6,3) differ by (-3,-4,0), giving 5.
            result.Value = (a - b).magnitude;
            SetAsDone();
        }
    }
}
