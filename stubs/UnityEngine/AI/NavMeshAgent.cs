// Part of the Unity stand-in: UnityEngine.AI.NavMeshAgent. No navigation mesh: it keeps its state, and Warp moves its object.
namespace UnityEngine.AI
{
	public partial class NavMeshAgent : Behaviour
	{
		public bool isStopped { get; set; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool updateUpAxis { get; set; } = true;

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			return true;
		}
	}
}
