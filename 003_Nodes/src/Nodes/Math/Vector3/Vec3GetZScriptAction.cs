/*
 * Extracts the z-component of a 3D vector onto a float output port, marking the node done once it
 * is written; for (1,2,3) the output is 3.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Get/Get Vector3 Z",
        "Returns the z-component from the 3D vector.")]
    internal sealed class Vec3GetZScriptAction : ScriptAction
    {
        [ScriptPort("input", "The input 3D vector.")]
        private InputPort<Vector3> input = new InputPort<Vector3>();

        [ScriptPort("Z", "The z-component of the vector.")]
        private OutputPort<float> result = new OutputPort<float>();

        protected override void OnExecuted()
        {
            var vec = input.GetValue();
            result.Value = vec.z;
            SetAsDone();
        }
    }
}
