// Part of the Unity stand-in: SphereCollider, a sphere shape for Physics.Raycast.
namespace UnityEngine
{
	public partial class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			Vector3 s = transform.lossyScale;
			float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return RaycastSphere(transform.TransformPoint(center), radius * scale, origin, direction, out distance, out normal);
		}
	}
}
