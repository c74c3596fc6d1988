// Part of the Unity stand-in: NavMeshAgent. There is no navigation mesh: a destination is reached along a straight line.
// The agent moves with the frames (scaled time) at its speed whenever it is read, stopping at stoppingDistance from the
// destination; with updatePosition it carries its transform along.
using System;

namespace UnityEngine.AI
{
	public sealed partial class NavMeshAgent : Behaviour
	{
		private Vector3 m_Position;
		private bool m_PositionSet;
		private Vector3 m_Destination;
		private bool m_HasPath;
		private bool m_Moving;
		private float m_LastTime;

		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public bool isStopped { get; set; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool updateUpAxis { get; set; } = true;
		/// <summary>A straight path needs no computing.</summary>
		public bool pathPending => false;

		public bool hasPath { get { Advance(); return m_HasPath; } }
		public Vector3 destination { get { return m_HasPath ? m_Destination : Position; } set { SetDestination(value); } }
		public Vector3 nextPosition { get { Advance(); return Position; } }

		public Vector3 velocity
		{
			get
			{
				Advance();
				return m_Moving ? (m_Destination - Position).normalized * speed : Vector3.zero;
			}
		}

		/// <summary>The straight-line distance left to the destination; infinity with no path.</summary>
		public float remainingDistance { get { Advance(); return m_HasPath ? Vector3.Distance(Position, m_Destination) : float.PositiveInfinity; } }

		private Vector3 Position
		{
			get
			{
				if (!m_PositionSet || updatePosition) { m_Position = transform.position; m_PositionSet = true; }
				return m_Position;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			Advance();
			m_Destination = target;
			m_HasPath = true;
			m_Moving = Vector3.Distance(Position, target) > stoppingDistance;
			m_LastTime = Time.time;
			return true;
		}

		public void ResetPath() { Advance(); m_HasPath = false; m_Moving = false; }

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			m_Position = newPosition;
			m_PositionSet = true;
			m_HasPath = false;
			m_Moving = false;
			return true;
		}

		private void Advance()
		{
			float now = Time.time;
			float dt = now - m_LastTime;
			m_LastTime = now;
			if (!m_Moving || isStopped || !isActiveAndEnabled || dt <= 0f) return;
			Vector3 pos = Position;
			Vector3 toTarget = m_Destination - pos;
			float left = toTarget.magnitude - stoppingDistance;
			float step = speed * dt;
			if (step >= left)
			{
				step = Math.Max(left, 0f);
				m_Moving = false;
			}
			Vector3 next = pos + toTarget.normalized * step;
			if (updateRotation && toTarget.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(toTarget.x, 0f, toTarget.z).sqrMagnitude > 0f ? new Vector3(toTarget.x, 0f, toTarget.z) : toTarget);
			m_Position = next;
			if (updatePosition) transform.position = next;
		}
	}
}
