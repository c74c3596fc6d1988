/*
 * Copies a CapsuleCollider's height to the height output, writes 0 instead when the collider input
 * is null, then calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode( "Actions/Unity/Components/Colliders/CapsuleCollider/Get/Get CapsuleCollider Height", "Returns the height from a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-height")]
	sealed class CapsuleColliderGetHeight : ScriptAction
	{
		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		[ScriptPort("height", "The resulting height from the Capsule Collider.")]
		OutputPort<float> result = new OutputPort<float>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if( _capsuleCollider != null)
			{
				result.Value = _capsuleCollider.height;
			}
			else
			{
				// The int 0 converts to 0f. Unity's != also routes a destroyed collider into this
				// branch.
				result.Value = 0;
			}

			SetAsDone();
		}
	}




}
