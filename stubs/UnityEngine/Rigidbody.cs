// Part of the Unity stand-in: Rigidbody, a 3D rigidbody. It keeps what is set on it; there is no physics simulation:
// a force or torque changes the velocity or angular velocity at once, as one fixed step of it would, and nothing moves by itself.
using System;

namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		private Vector3 m_Velocity;
		private Vector3 m_AngularVelocity;
		private float m_Mass = 1f;
		private bool m_Sleeping;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public int solverIterations { get; set; } = 6;
		public Vector3 centerOfMass { get; set; }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void Sleep() { m_Sleeping = true; m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }

		/// <summary>Sets the mass from a density and the volume of the colliders' bounds on this GameObject.</summary>
		public void SetDensity(float density)
		{
			float volume = 0f;
			foreach (Collider c in GetComponents<Collider>())
			{
				Vector3 s = c.bounds.size;
				volume += s.x * s.y * s.z;
			}
			if (volume > 0f) mass = density * volume;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Collider[] colliders = GetComponentsInChildren<Collider>();
			if (colliders.Length == 0) return transform.position;
			Bounds b = colliders[0].bounds;
			for (int i = 1; i < colliders.Length; i++) b.Encapsulate(colliders[i].bounds);
			return b.ClosestPoint(position);
		}

		private Vector3 VelocityChange(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / m_Mass;
				case ForceMode.VelocityChange: return force;
				default: return force * Time.fixedDeltaTime / m_Mass;
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += VelocityChange(force, mode); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += VelocityChange(torque, mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

		/// <summary>A force at a point also turns the body: its torque is (point - centre of mass) x force.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		/// <summary>A force away from the explosion's centre that falls off linearly to nothing at the radius (no falloff for a radius of 0).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 centre = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
			Vector3 dir = ClosestPointOnBounds(centre) - centre;
			float distance = dir.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			if (distance < 1e-5f) dir = Vector3.up;
			AddForce(dir.normalized * explosionForce * scale, mode);
		}
	}
}
