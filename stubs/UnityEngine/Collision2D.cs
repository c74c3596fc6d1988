// Part of the Unity stand-in: Collision2D's contacts and the rigidbody hit.
using System;

namespace UnityEngine
{
	public partial class Collision2D
	{
		private ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

		public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 relativeVelocity, ContactPoint2D[] contacts) : this(collider, otherCollider, relativeVelocity)
		{
			m_Contacts = contacts ?? new ContactPoint2D[0];
		}

		public ContactPoint2D[] contacts => m_Contacts;
		public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
	}
}
