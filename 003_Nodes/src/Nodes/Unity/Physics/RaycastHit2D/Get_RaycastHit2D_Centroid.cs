/*
 * Reads a RaycastHit2D from the input port and outputs its centroid as a Vector2, then calls
 * SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Centroid", "Gets the centroid from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-centroid")]
  sealed class RaycastHit2DGetCentroid : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// For a plain ray, as cast by the 2D raycast nodes, the centroid coincides with the hit point;
    /// it differs only for shape casts.
    /// </summary>
    [ScriptPort("centroid", "The resulting centroid from the Raycast Hit 2D.")]
    OutputPort<Vector2> result = new OutputPort<Vector2>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.centroid;
      
      // We are done.
      SetAsDone();
    }
  }
}
