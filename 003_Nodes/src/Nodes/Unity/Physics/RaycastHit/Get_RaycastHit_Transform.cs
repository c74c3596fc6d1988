/*
 * Reads a RaycastHit and outputs the Transform of the object that was struck, then calls
 * SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Transform", "Gets the transform from a Raycast Hit.", UnityDocsFunction = "RaycastHit-transform")]
  sealed class RaycastHitGetTransform : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// Gives the same Transform the raycast nodes put on their hitTransform output, for graphs that
    /// carry the whole hit struct.
    /// </summary>
    [ScriptPort("transform", "The resulting transform from the Raycast Hit.")]
    OutputPort<Transform> result = new OutputPort<Transform>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.transform;
      
      // We are done.
      SetAsDone();
    }
  }
}
