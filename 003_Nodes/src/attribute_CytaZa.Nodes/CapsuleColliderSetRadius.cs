/*
 * Assigns the radius input to a CapsuleCollider when one arrives; a missing collider leaves the
 * scene untouched before SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/CapsuleCollider/Set/Set CapsuleCollider Radius", "Sets the radius on a Capsule Collider.", UnityDocsFunction = "CapsuleCollider-radius")]
	sealed class CapsuleColliderSetRadius : ScriptAction
	{
		[ScriptPort("radius", "The radius value to set for the Capsule Collider.")]
		InputPort<float> radius = new InputPort<float>();

		[ScriptPort("capsuleCollider", "The Capsule Collider.")]
		InputPort<CapsuleCollider> capsuleCollider = new InputPort<CapsuleCollider>();

		protected override void OnExecuted ()
		{
			CapsuleCollider _capsuleCollider = capsuleCollider.GetValue();

			if (_capsuleCollider != null)
			{
				// The radius is forwarded as given, with no clamping in this method.
				_capsuleCollider.radius = radius.GetValue();
				
			}

			SetAsDone();
		}
	}







}
