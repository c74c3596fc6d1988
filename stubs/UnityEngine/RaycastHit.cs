// Part of the Unity stand-in: RaycastHit, what Physics.Raycast found.
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			this.point = point;
			this.normal = normal;
			this.distance = distance;
			this.collider = collider;
		}

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; }
		public Transform transform => collider != null ? collider.transform : null;
	}
}
