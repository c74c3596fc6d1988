/*
 * Assigns the size input to a BoxCollider's size if the collider input is present, and skips the
 * write otherwise; SetAsDone runs either way.
 */
using UnityEngine;

namespace CytaZa
{
	[ScriptNode(  "Actions/Unity/Components/Colliders/BoxCollider/Set/Set BoxCollider Size", "Sets the size on a Box Collider.", UnityDocsFunction = "BoxCollider-size")]
	sealed class BoxColliderSetSize : ScriptAction
	{
		[ScriptPort("size", "The size value to set for the Box Collider.")]
		InputPort<Vector3> size = new InputPort<Vector3>();

		[ScriptPort("boxCollider", "The Box Collider.")]
		InputPort<BoxCollider> boxCollider = new InputPort<BoxCollider>();

		protected override void OnExecuted ()
		{
			BoxCollider _boxCollider = boxCollider.GetValue();

			if( _boxCollider != null )
			{
				// The size is passed through as given; this method applies no clamping or sign
				// check.
				_boxCollider.size = size.GetValue();
				
			}

			SetAsDone();
		}
	}







}
