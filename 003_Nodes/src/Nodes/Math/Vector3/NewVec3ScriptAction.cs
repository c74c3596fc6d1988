/*
 * Assembles a 3D vector from separate x, y and z float inputs, writes it to the output port and
 * marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/New Vector3",
        "Creates a new 3D vector.",
        UnityDocsFunction = "Vector3-ctor")]
    internal sealed class NewVec3ScriptAction : ScriptAction
    {
        [ScriptPort("X", "The x-component of the vector.")]
        private InputPort<float> vecX = new InputPort<float>();
        [ScriptPort("Y", "The y-component of the vector.")]
        private InputPort<float> vecY = new InputPort<float>();
        [ScriptPort("Z", "The z-component of the vector.")]
        private InputPort<float> vecZ = new InputPort<float>();

        [ScriptPort("result", "The resulting 3D vector.")]
        private OutputPort<Vector3> result = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            var x = vecX.GetValue();
            var y = vecY.GetValue();
            var z = vecZ.GetValue();
            // Components pass through untouched in argument order x, y, z; inputs 1, -2 and 0.5
            // give (1,-2,0.5).
            result.Value = new Vector3(x, y, z);
            SetAsDone();
        }
    }
}
