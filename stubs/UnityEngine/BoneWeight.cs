// Part of the Unity stand-in: stands in for UnityEngine.BoneWeight, the skinning weights of one vertex.
namespace UnityEngine
{
	public partial struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}
}
