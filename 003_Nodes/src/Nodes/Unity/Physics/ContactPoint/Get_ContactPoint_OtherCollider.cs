/*
 * Reads a ContactPoint from its input port, puts that contact's otherCollider on its output, then
 * calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/ContactPoint/Get ContactPoint OtherCollider", "Gets the other collider from a Contact Point.", UnityDocsFunction = "ContactPoint-otherCollider")]
  sealed class ContactPointGetOtherCollider : ScriptAction
  {
    /// <summary>
    /// ContactPoint is a struct, so GetValue returns a copy, and reading the field leaves the
    /// wired-in contact unchanged.
    /// </summary>
    [ScriptPort("contactPoint", "The Contact Point.")]
    InputPort<ContactPoint> contactPoint = new InputPort<ContactPoint>();

    [ScriptPort("otherCollider", "The resulting other collider from the Contact Point.")]
    OutputPort<Collider> result = new OutputPort<Collider>();

    protected override void OnExecuted()
    {
      // Get the values.
      var value = contactPoint.GetValue();

      // Set the results.
      result.Value = value.otherCollider;
      
      // We are done.
      SetAsDone();
    }
  }
}
