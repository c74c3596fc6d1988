/*
 * Reads the Euler angles in degrees from a quaternion input and marks the node done.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNode("Actions/Math/Quaternion/Quaternion Euler", "Returns the euler angles of a quaternion.", UnityDocsFunction = "Quaternion-eulerAngles")]
    internal sealed class QuaternionEulerScriptAction : ScriptAction
    {
        [ScriptPort("quaternion", "The quaternion.")]
        private InputPort<Quaternion> quaternion = new InputPort<Quaternion>(Quaternion.identity);

        [ScriptPort("eulerAngles", "The result euler angles.")]
        private OutputPort<Vector3> eulerResult = new OutputPort<Vector3>();

        protected override void OnExecuted()
        {
            Quaternion quat = quaternion.GetValue();

            // Each component comes back in the range 0 to 360. For example, a rotation of -90
            // about X reads back as 270.
            eulerResult.Value = quat.eulerAngles;
            SetAsDone();
        }
    }
}
