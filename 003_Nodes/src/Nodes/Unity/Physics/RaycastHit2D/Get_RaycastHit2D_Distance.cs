/*
 * Copies the distance field of a RaycastHit2D from the input port to a float output, then calls
 * SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Distance", "Gets the distance from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-distance")]
  sealed class RaycastHit2DGetDistance : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// The distance equals fraction times the cast distance; a hit 4 units along a 10 unit cast
    /// gives 4.
    /// </summary>
    [ScriptPort("distance", "The resulting distance from the Raycast Hit 2D.")]
    OutputPort<float> result = new OutputPort<float>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.distance;
      
      // We are done.
      SetAsDone();
    }
  }
}
