// Part of the Unity stand-in: stands in for UnityEngine.Skybox, the skybox material of a camera; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class Skybox : Behaviour
	{
		public Material material { get; set; }
	}
}
