// Part of the Unity stand-in: Rigidbody2D, a 2D rigidbody (the nodes only pass it on; no physics simulation).
using System;

namespace UnityEngine
{
	public sealed partial class Rigidbody2D : Component
	{
	}
}
