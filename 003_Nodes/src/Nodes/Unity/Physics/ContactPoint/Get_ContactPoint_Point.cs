/*
 * Copies the world-space point of a ContactPoint read from the input port into a Vector3 output,
 * then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/Physics/ContactPoint/Get ContactPoint Point", "Gets the point from a Contact Point.", UnityDocsFunction = "ContactPoint-point")]
  sealed class ContactPointGetPoint : ScriptAction
  {
    [ScriptPort("contactPoint", "The Contact Point.")]
    InputPort<ContactPoint> contactPoint = new InputPort<ContactPoint>();

    [ScriptPort("point", "The resulting point from the Contact Point.")]
    OutputPort<Vector3> result = new OutputPort<Vector3>();

    /// <summary>
    /// There is no branch here: one field is read, written to the output before SetAsDone, and
    /// execution always ends there.
    /// </summary>
    protected override void OnExecuted()
    {
      // Get the values.
      var value = contactPoint.GetValue();

      // Set the results.
      result.Value = value.point;
      
      // We are done.
      SetAsDone();
    }
  }
}
