/*
 * Outputs the distance field of a RaycastHit read from the input port, then calls SetAsDone
 * without branching.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Distance", "Gets the distance from a Raycast Hit.", UnityDocsFunction = "RaycastHit-distance")]
  sealed class RaycastHitGetDistance : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// The distance is measured from the ray origin to the impact point; for a hit 3 units down the
    /// ray it is 3.
    /// </summary>
    [ScriptPort("distance", "The resulting distance from the Raycast Hit.")]
    OutputPort<float> result = new OutputPort<float>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.distance;
      
      // We are done.
      SetAsDone();
    }
  }
}
