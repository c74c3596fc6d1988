/*
 * Writes the height input onto a CapsuleCollider if the collider input is present, skips the write
 * otherwise, and calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/CapsuleCollider/Set/Set CapsuleCollider Height", "Sets the height on a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-height")]
	sealed class CapsuleColliderSetHeight : ScriptAction
	{
		[ScriptPort("height", "The height value to set for the Capsule Collider.")]
		InputPort<float> height = new InputPort<float>();

		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if (_capsuleCollider != null)
			{
				// The height goes through unchanged; no lower bound or comparison with the radius
				// is applied here.
				_capsuleCollider.height = height.GetValue();
				
			}

			SetAsDone();
		}
	}







}
