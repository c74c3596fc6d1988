/*
 * Turns this object to face a target every frame. It chases a smoothed look point with SmoothDamp
 * over rotationTime instead of the target itself. SetTarget seeds that point so turning starts
 * from the current facing.
 */
using UnityEngine;

namespace CytaZa
{
	[AddComponentMenu("CytaZa/Actor Look At")]
	public class ScriptActorLookAt : MonoBehaviour
	{
		public float RotationTime	{ get { return rotationTime; } set { rotationTime = value; }}
		public bool RotateXY		{ get { return rotateXY; } set { rotateXY = value; }}
	
		[Tooltip("The look at target.")]
		[SerializeField] Transform target = null;
		[Tooltip("The rotation time. How long it takes to rotate to desired rotation.")]
		[SerializeField] float rotationTime = 0.2f;
		[Tooltip("If the actor only rotates in the XY plane.")]
		[SerializeField] bool rotateXY = false;

		Vector3 lookPoint = Vector3.zero;
		Vector3 lookVel = Vector3.zero;

		private void Update()
		{
			if (target != null)
			{
				// Smoothen follow point
				lookPoint = Vector3.SmoothDamp(lookPoint, target.position, ref lookVel, rotationTime);

				// Get direction, calculate *target* rotation
				Vector3 dir = lookPoint - transform.position;
				// Directional look at
				if (rotateXY) dir.y = 0.0f;

				// If the look point sits on this position, the vector stays zero and the check
				// below keeps the previous rotation.
				dir.Normalize();

				if (dir != Vector3.zero)
				{
					// Directly rotate for now.
					transform.rotation = Quaternion.LookRotation(dir);
				}
			}
			else
			{
				// Without a target, the velocity shrinks by 20% each frame (about 0.11 of its
				// value after 10 frames), so a new target starts with little leftover momentum.
				lookVel *= 0.8f;
			}
		}

		public void SetTarget(Transform target)
		{
			this.target = target;
			if (target != null)
			{
				float dist = Vector3.Distance(target.position, transform.position);
				// For a target 10 units away, the look point starts 5 units straight ahead, so the
				// rotation eases toward the target rather than snapping.
				lookPoint = transform.position + transform.forward * (dist*0.5f);
			}
		}
	}
}
