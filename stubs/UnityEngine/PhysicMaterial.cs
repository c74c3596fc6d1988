// Part of the Unity stand-in: PhysicMaterial, a collider's friction and bounciness (kept, not simulated).
using System;

namespace UnityEngine
{
	public partial class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }

		internal PhysicMaterial(PhysicMaterial source)
		{
			dynamicFriction = source.dynamicFriction;
			staticFriction = source.staticFriction;
			bounciness = source.bounciness;
		}

		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public float bounciness { get; set; }
	}
}
