// Part of the Unity stand-in: Collision's contacts and the rigidbody hit.
using System;

namespace UnityEngine
{
	public partial class Collision
	{
		private ContactPoint[] m_Contacts = new ContactPoint[0];

		public Collision(Collider collider, Vector3 relativeVelocity, ContactPoint[] contacts) : this(collider, relativeVelocity)
		{
			m_Contacts = contacts ?? new ContactPoint[0];
		}

		public ContactPoint[] contacts => m_Contacts;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}
}
