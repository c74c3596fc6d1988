/*
 * Splits a 3D vector into its x, y and z floats on three output ports within one execution, then
 * marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Vector3/Decompose Vector3",
        "Decomposes a 3D vector.")]
    internal sealed class DecomposeVec3ScriptAction : ScriptAction
    {
        /// <summary>
        /// Returns a constant width in place of the base class's value.
        /// </summary>
        public override float NodeWidth => 220f;

        [ScriptPort("input", "The input 3D vector to decompose.")]
        private InputPort<Vector3> input = new InputPort<Vector3>();

        [ScriptPort("X", "The x-component of the vector.")]
        private OutputPort<float> resultX = new OutputPort<float>();
        [ScriptPort("Y", "The y-component of the vector.")]
        private OutputPort<float> resultY = new OutputPort<float>();
        [ScriptPort("Z", "The z-component of the vector.")]
        private OutputPort<float> resultZ = new OutputPort<float>();

        protected override void OnExecuted()
        {
            // Read once so all three outputs share one value; (1,2,3) yields X 1, Y 2 and Z 3.
            var value = input.GetValue();
            resultX.Value = value.x;
            resultY.Value = value.y;
            resultZ.Value = value.z;
            SetAsDone();
        }
    }
}
