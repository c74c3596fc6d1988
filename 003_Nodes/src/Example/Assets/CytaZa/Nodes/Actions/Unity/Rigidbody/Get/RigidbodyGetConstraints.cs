/*
 * Graph action node that reads a Rigidbody from its input port and writes its RigidbodyConstraints
 * flags to the output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody Constraints", "Returns the constraints of a Rigidbody.", UnityDocsFunction = "Rigidbody-constraints")]
	internal sealed class RigidbodyGetConstraints : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting constraints from the Rigidbody.
		/// </summary>
		[ScriptPort("constraints", "The resulting constraints from the Rigidbody.")]
		private OutputPort<RigidbodyConstraints> result = new OutputPort<RigidbodyConstraints>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes RigidbodyConstraints.None, meaning no position
			// or rotation axis is reported as frozen.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.constraints;

			else
				result.Value = RigidbodyConstraints.None;

			SetAsDone();
		}
	}
}
