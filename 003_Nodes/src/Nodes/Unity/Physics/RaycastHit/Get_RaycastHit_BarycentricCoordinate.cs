/*
 * Reads a RaycastHit from its input and outputs the barycentric coordinate of the hit within the
 * struck triangle, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit BarycentricCoordinate", "Gets the barycentric coordinate from a Raycast Hit.", UnityDocsFunction = "RaycastHit-barycentricCoordinate")]
  sealed class RaycastHitGetBarycentricCoordinate : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// The three components weight the triangle's vertices and sum to 1; for example, (0.2, 0.3,
    /// 0.5) blends vertex data in those proportions.
    /// </summary>
    [ScriptPort("barycentricCoordinate", "The resulting barycentric coordinate from the Raycast Hit.")]
    OutputPort<Vector3> result = new OutputPort<Vector3>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.barycentricCoordinate;
      
      // We are done.
      SetAsDone();
    }
  }
}
