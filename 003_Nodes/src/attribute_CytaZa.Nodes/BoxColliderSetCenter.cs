/*
 * Writes the center input onto a BoxCollider when one is supplied. With no collider it changes
 * nothing and still calls SetAsDone.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/BoxCollider/Set/Set BoxCollider Center", "Sets the center on a Box Collider.", UnityDocsFunction = "BoxCollider-center")]
	sealed class BoxColliderSetCenter : ScriptAction
	{
		[ScriptPort("center", "The center value to set for the Box Collider.")]
		InputPort<Vector3> center = new InputPort<Vector3>();

		[ScriptPort("boxCollider", "The Box Collider.")]
		InputPort<BoxCollider> boxCollider = new InputPort<BoxCollider>();

		protected override void OnExecuted ()
		{
			BoxCollider _boxCollider = boxCollider.GetValue();

			if (_boxCollider != null)
			{
				// The center port is read only inside this branch, so it is never read when the
				// collider is missing.
				_boxCollider.center = center.GetValue();
				
			}

			SetAsDone();
		}
	}







}
