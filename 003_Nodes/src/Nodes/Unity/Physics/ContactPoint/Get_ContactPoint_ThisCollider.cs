/*
 * Reads a ContactPoint and outputs its thisCollider, the counterpart of the otherCollider node,
 * then completes with SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/ContactPoint/Get ContactPoint ThisCollider", "Gets the this collider from a Contact Point.", UnityDocsFunction = "ContactPoint-thisCollider")]
  sealed class ContactPointGetThisCollider : ScriptAction
  {
    [ScriptPort("contactPoint", "The Contact Point.")]
    InputPort<ContactPoint> contactPoint = new InputPort<ContactPoint>();

    /// <summary>
    /// Holds the Collider reference exactly as the contact stored it; it is passed on as is, with
    /// no null check.
    /// </summary>
    [ScriptPort("thisCollider", "The resulting this collider from the Contact Point.")]
    OutputPort<Collider> result = new OutputPort<Collider>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = contactPoint.GetValue();

      // Set the results.
      result.Value = value.thisCollider;
      
      // We are done.
      SetAsDone();
    }
  }
}
