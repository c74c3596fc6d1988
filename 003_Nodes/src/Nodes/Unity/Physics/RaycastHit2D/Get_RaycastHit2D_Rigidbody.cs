/*
 * Reads a RaycastHit2D and outputs the Rigidbody2D attached to the struck collider, then calls
 * SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/RaycastHit2D/Get RaycastHit2D Rigidbody", "Gets the rigidbody from a 2D Raycast Hit.", UnityDocsFunction = "RaycastHit2D-rigidbody")]
  sealed class RaycastHit2DGetRigidbody : ScriptAction
  {
    [ScriptPort("raycastHit2D", "The Raycast Hit 2D.")]
    InputPort<RaycastHit2D> raycastHit2D = new InputPort<RaycastHit2D>();

    /// <summary>
    /// The reference is passed through without a check, so a hit on a collider with no Rigidbody2D,
    /// or a missed cast, gives null.
    /// </summary>
    [ScriptPort("rigidbody", "The resulting rigidbody from the Raycast Hit 2D.")]
    OutputPort<Rigidbody2D> result = new OutputPort<Rigidbody2D>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = raycastHit2D.GetValue();

      // Set the results.
      result.Value = value.rigidbody;
      
      // We are done.
      SetAsDone();
    }
  }
}
