// Part of the Unity stand-in: stands in for UnityEngine.CombineInstance, a mesh and its placement for Mesh.CombineMeshes.
namespace UnityEngine
{
	public partial struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}
}
