/*
 * Graph action node that reads a Rigidbody from its input port and writes its linear velocity
 * vector to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Velocity", "Returns the velocity vector of a rigidbody.", UnityDocsFunction = "Rigidbody-velocity")]
	internal sealed class RigidbodyGetVelocity : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting velocity from the Rigidbody.
		/// </summary>
		[ScriptPort("velocity", "The resulting velocity from the Rigidbody.")]
		private OutputPort<Vector3> result = new OutputPort<Vector3>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes Vector3.zero, which cannot be told apart from a
			// body at rest.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.velocity;

			else
				result.Value = Vector3.zero;

			SetAsDone();
		}
	}
}
