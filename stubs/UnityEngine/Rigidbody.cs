// Part of the Unity stand-in: Rigidbody. No simulation: it keeps the velocity set on it, and its position is its object's.
namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
	}
}
