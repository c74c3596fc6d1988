/*
 * Graph action node that reads a Rigidbody from its input port and writes its rotation quaternion
 * to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Rotation", "Returns the rotation of a Rigidbody.", UnityDocsFunction = "Rigidbody-rotation")]
	internal sealed class RigidbodyGetRotation : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting rotation from the Rigidbody.
		/// </summary>
		[ScriptPort("rotation", "The resulting rotation from the Rigidbody.")]
		private OutputPort<Quaternion> result = new OutputPort<Quaternion>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes a quaternion with all four components zero,
			// which is not Quaternion.identity (0,0,0,1).
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.rotation;

			else
				result.Value = new Quaternion(0,0,0,0);

			SetAsDone();
		}
	}
}
