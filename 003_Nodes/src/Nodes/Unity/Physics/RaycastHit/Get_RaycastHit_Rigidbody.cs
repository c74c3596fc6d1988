/*
 * Reads a RaycastHit from the input port and outputs the Rigidbody attached to the struck
 * collider, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit/Get RaycastHit Rigidbody", "Gets the rigidbody from a Raycast Hit.", UnityDocsFunction = "RaycastHit-rigidbody")]
  sealed class RaycastHitGetRigidbody : ScriptAction
  {
    [ScriptPort("raycastHit", "The Raycast Hit.")]
    InputPort<RaycastHit> raycastHit = new InputPort<RaycastHit>();

    /// <summary>
    /// The reference is passed on unchecked, so a hit on a collider without a Rigidbody outputs
    /// null.
    /// </summary>
    [ScriptPort("rigidbody", "The resulting rigidbody from the Raycast Hit.")]
    OutputPort<Rigidbody> result = new OutputPort<Rigidbody>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit.GetValue();

      // Set the results.
      result.Value = value.rigidbody;
      
      // We are done.
      SetAsDone();
    }
  }
}
