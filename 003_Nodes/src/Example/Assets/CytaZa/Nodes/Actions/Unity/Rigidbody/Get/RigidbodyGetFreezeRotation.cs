/*
 * Graph action node that reads a Rigidbody from its input port and writes its freezeRotation flag
 * to the boolean output, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
	[ScriptNode("Actions/Unity/Components/Rigidbody/Get/Get Rigidbody FreezeRotation", "Returns if the phycis can control the rotation of a rigidbody.", UnityDocsFunction = "Rigidbody-freezeRotation")]
	internal sealed class RigidbodyGetFreezeRotation : ScriptAction
	{
		/// <summary>
		/// The Rigidbody.
		/// </summary>
		[ScriptPort("rigidbody", "The Rigidbody.")]
		private InputPort<Rigidbody> rigidbody = new InputPort<Rigidbody>();

		/// <summary>
		/// If the physics can control the rotation.
		/// </summary>
		[ScriptPort("freezeRotation", "If the physics can control the rotation.")]
		private OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			Rigidbody rigidbodyVal = rigidbody.GetValue();

			// The output mirrors freezeRotation directly; a null or destroyed Rigidbody writes
			// false, so a missing body looks like one with rotation not frozen.
			if(rigidbodyVal != null)
				result.Value = rigidbodyVal.freezeRotation;

			else
				result.Value = false;

			SetAsDone();
		}
	}
}
