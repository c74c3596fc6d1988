/*
 * Graph action node that reads a Rigidbody from its input port and writes its maxAngularVelocity
 * limit to the float output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody MaxAngularVelocity", "Returns the max angular velocity of a Rigidbody.", UnityDocsFunction = "Rigidbody-maxAngularVelocity")]
	internal sealed class RigidbodyGetMaxAngularVelocity : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting max angular velocity from the Rigidbody.
		/// </summary>
		[ScriptPort("maxAngularVelocity", "The resulting max angular velocity from the Rigidbody.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes 0, the value that would mean a body with no
			// allowed angular speed at all.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.maxAngularVelocity;

			else
				result.Value = 0;

			SetAsDone();
		}
	}
}
