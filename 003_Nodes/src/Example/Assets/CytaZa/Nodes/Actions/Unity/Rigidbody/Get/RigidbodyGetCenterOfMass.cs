/*
 * Graph action node that reads a Rigidbody from its input port and writes its centerOfMass vector
 * to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody CenterOfMass", "Returns the center of mass of a Rigidbody.", UnityDocsFunction = "Rigidbody-centerOfMass")]
	internal sealed class RigidbodyGetCenterOfMass : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting center of mass from the Rigidbody.
		/// </summary>
		[ScriptPort("centerOfMass", "The resulting center of mass from the Rigidbody.")]
		private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes Vector3.zero, the same value a body whose
			// center of mass sits at its origin would give.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.centerOfMass;

			else
				result.Value = Vector3.zero;

			SetAsDone();
		}
	}
}
