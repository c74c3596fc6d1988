/*
 * Graph action node that reads a Rigidbody from its input port and writes its useGravity flag to
 * the boolean output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody UseGravity", "Returns if the rigidbody uses gravity.", UnityDocsFunction = "Rigidbody-useGravity")]
	internal sealed class RigidbodyGetUseGravity : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// If the rigidbody uses gravity.
		/// </summary>
		[ScriptPort("useGravity", "If the rigidbody uses gravity.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes false, the same value a body with gravity
			// turned off would give.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.useGravity;

			else
				result.Value = false;

			SetAsDone();
		}
	}
}
