// Part of the Unity stand-in: BoxCollider, a box shape for Physics.Raycast.
namespace UnityEngine
{
	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			return RaycastLocalBox(new Bounds(center, size), origin, direction, out distance, out normal);
		}
	}
}
