using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Gets the normal from a Contact Point.
	/// </summary>
	[ScriptNode("Actions/Unity/Physics/ContactPoint/Get ContactPoint Normal", "Gets the normal from a Contact Point.", UnityDocsFunction = "ContactPoint-normal")]
	internal sealed class ContactPointGetNormal : ScriptAction
	{
		/// <summary>
		/// The Contact Point.
		/// </summary>
		[ScriptPort("contactPoint", "The Contact Point.")] private InputPort<ContactPoint> contactPoint = new InputPort<ContactPoint>();

		/// <summary>
		/// The resulting normal from the Contact Point.
		/// </summary>
		[ScriptPort("normal", "The resulting normal from the Contact Point.")] private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			var cp2d = contactPoint.GetValue();
			result.Value = cp2d.normal;
			SetAsDone();
		}
	}
}
