/*
 * Graph action node that reads a Rigidbody from its input port and writes its angularDrag value to
 * the float output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody AngularDrag", "Returns the angular drag of a Rigidbody.", UnityDocsFunction = "Rigidbody-angularDrag")]
	internal sealed class RigidbodyGetAngularDrag : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// The resulting angular drag from the Rigidbody.
		/// </summary>
		[ScriptPort("angularDrag", "The resulting angular drag from the Rigidbody.")]
		private OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes 0, so a missing body cannot be told apart from
			// one whose angular drag is 0.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.angularDrag;

			else
				result.Value = 0;

			SetAsDone();
		}
	}
}
