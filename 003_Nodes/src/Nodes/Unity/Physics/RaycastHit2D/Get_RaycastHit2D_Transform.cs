/*
 * Outputs the Transform of the object struck by a 2D raycast, read from a RaycastHit2D input, then
 * calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Transform", "Gets the transform from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-transform")]
  sealed class RaycastHit2DGetTransform : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// Matches what the first 2D raycast node writes to hitTransform, for graphs that pass the
    /// whole hit struct instead.
    /// </summary>
    [ScriptPort("transform", "The resulting transform from the Raycast Hit 2D.")]
    OutputPort<Transform> result = new OutputPort<Transform>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.transform;
      
      // We are done.
      SetAsDone();
    }
  }
}
