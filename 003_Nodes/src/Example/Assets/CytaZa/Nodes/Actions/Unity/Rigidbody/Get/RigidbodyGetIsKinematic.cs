/*
 * Graph action node that reads a Rigidbody from its input port and writes its isKinematic flag to
 * the boolean output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody IsKinematic", "Returns if a rigidbody is kinematic.", UnityDocsFunction = "Rigidbody-isKinematic")]
	internal sealed class RigidbodyGetIsKinematic : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// If the rigidbody is kinematic.
		/// </summary>
		[ScriptPort("isKinematic", "If the rigidbody is kinematic.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// A null or destroyed Rigidbody writes false, the same value a physics-driven,
			// non-kinematic body gives.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.isKinematic;

			else
				result.Value = false;

			SetAsDone();
		}
	}
}
