/*
 * Takes a RaycastHit from the input port and passes its collider reference to the output before
 * calling SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Collider", "Gets the collider from a Raycast Hit.", UnityDocsFunction = "RaycastHit-collider")]
  sealed class RaycastHitGetCollider : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// No null check is made, so a hit struct from a missed raycast passes a null collider straight
    /// through.
    /// </summary>
    [ScriptPort("collider", "The resulting collider from the Raycast Hit.")]
    OutputPort<Collider> result = new OutputPort<Collider>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.collider;
      
      // We are done.
      SetAsDone();
    }
  }
}
