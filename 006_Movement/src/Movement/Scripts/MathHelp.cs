using UnityEngine;


namespace Movement
{
	/// <summary>
	/// Static class that holds methods to assist in mathematical calculations.
	/// </summary>
	static class MathHelp
	{

		// Calculates a quaternion using the forward vector of the two quaternions.
		public static Quaternion QuaternionSmoothDamp(Quaternion current, Quaternion target, 
			ref Vector3 currentVelocity, float smoothTime)
		{
			Vector3 forward = ((current * Vector3.forward) * 20);
			Vector3 targetForward = ((target * Vector3.forward) * 20);

			return Quaternion.LookRotation(Vector3.SmoothDamp(forward,
				targetForward, ref currentVelocity, smoothTime).normalized);
		}
		// Calculates the quaternion using the up and forward vectors of the two quaternions.
		public static Quaternion QuaternionSmoothDamp(Quaternion current,
			Quaternion target, ref Vector3 fwdVelocity, ref Vector3 upVelocity,
			float smoothTime)
		{
			Vector3 forward = ((current * Vector3.forward) * 20);
			Vector3 targetForward = ((target * Vector3.forward) * 20);
			Vector3 up = ((current * Vector3.up) * 20);
			Vector3 targetUp = ((target * Vector3.up) * 20);

			Vector3 fwd = Vector3.SmoothDamp(forward, targetForward, ref fwdVelocity,
				smoothTime);
			Vector3 upd = Vector3.SmoothDamp(up, targetUp, ref upVelocity,
				smoothTime);
			return Quaternion.LookRotation(fwd.normalized, upd.normalized);
		}


	}
}
