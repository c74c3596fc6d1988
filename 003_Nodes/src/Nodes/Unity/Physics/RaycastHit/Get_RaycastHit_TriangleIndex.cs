/*
 * Outputs the triangleIndex of a RaycastHit read from the input, an int index into the struck
 * mesh's triangles, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit TriangleIndex", "Gets the triangle index from a Raycast Hit.", UnityDocsFunction = "RaycastHit-triangleIndex")]
  sealed class RaycastHitGetTriangleIndex : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// Only a MeshCollider hit gives a real index; other colliders yield -1, which is copied
    /// through unchanged.
    /// </summary>
    [ScriptPort("triangleIndex", "The resulting triangle index from the Raycast Hit.")]
    OutputPort<int> result = new OutputPort<int>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.triangleIndex;
      
      // We are done.
      SetAsDone();
    }
  }
}
