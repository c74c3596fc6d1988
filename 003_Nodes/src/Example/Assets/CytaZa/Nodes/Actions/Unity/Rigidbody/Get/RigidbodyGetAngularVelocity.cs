/*
 * Graph action node that reads a Rigidbody from its input port and writes its angularVelocity
 * vector to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody AngularVelocity", "Returns the angular velocity of a Rigidbody.", UnityDocsFunction = "Rigidbody-angularVelocity")]
	internal sealed class RigidbodyGetAngularVelocity : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting angular velocity from the Rigidbody.
		/// </summary>
		[ScriptPort("angularVelocity", "The resulting angular velocity from the Rigidbody.")]
		private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes Vector3.zero, which cannot be told apart from a
			// body that is not rotating.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.angularVelocity;

			else
				result.Value = Vector3.zero;

			SetAsDone();
		}
	}
}
