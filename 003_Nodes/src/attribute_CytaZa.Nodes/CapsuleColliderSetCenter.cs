/*
 * Assigns the center input to a CapsuleCollider when the collider is present; otherwise nothing
 * changes and SetAsDone still runs.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/CapsuleCollider/Set/Set CapsuleCollider Center", "Sets the center on a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-center")]
	sealed class CapsuleColliderSetCenter : ScriptAction
	{
		[ScriptPort("center", "The center value to set for the Capsule Collider.")]
		InputPort<Vector3> center = new InputPort<Vector3>();

		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if (_capsuleCollider != null)
			{
				// The center port is only read on this path, so with a missing collider the value
				// is never fetched.
				_capsuleCollider.center = center.GetValue();
				
			}

			SetAsDone();
		}
	}







}
