/*
 * Copies the world-space impact point of a RaycastHit read from the input into a Vector3 output,
 * then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Point", "Gets the point from a Raycast Hit.", UnityDocsFunction = "RaycastHit-point")]
  sealed class RaycastHitGetPoint : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// This point equals the ray origin plus the normalized direction times the hit distance.
    /// </summary>
    [ScriptPort("point", "The resulting point from the Raycast Hit.")]
    OutputPort<Vector3> result = new OutputPort<Vector3>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.point;
      
      // We are done.
      SetAsDone();
    }
  }
}
