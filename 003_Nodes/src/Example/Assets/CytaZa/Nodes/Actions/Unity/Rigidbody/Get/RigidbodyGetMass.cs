/*
 * Graph action node that reads a Rigidbody from its input port and writes its mass to the float
 * output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Mass", "Returns the mass of a Rigidbody.", UnityDocsFunction = "Rigidbody-mass")]
	internal sealed class RigidbodyGetMass : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting mass from the Rigidbody.
		/// </summary>
		[ScriptPort("mass", "The resulting mass from the Rigidbody.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes 0, a value a real body never reports as mass,
			// so 0 can signal a missing input.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.mass;

			else
				result.Value = 0;

			SetAsDone();
		}
	}
}
