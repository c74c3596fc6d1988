// Part of the Unity stand-in: MeshCollider; Physics.Raycast tests the box of its mesh's bounds.
namespace UnityEngine
{
	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override bool RaycastShape(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			if (sharedMesh == null)
			{
				distance = 0f;
				normal = Vector3.zero;
				return false;
			}
			return RaycastLocalBox(sharedMesh.bounds, origin, direction, out distance, out normal);
		}
	}
}
