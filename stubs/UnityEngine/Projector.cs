// Part of the Unity stand-in: stands in for UnityEngine.Projector, which projects a material onto what is below it; it keeps its settings, nothing is drawn.
namespace UnityEngine
{
	public sealed partial class Projector : Behaviour
	{
		public Material material { get; set; }
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 10f;
	}
}
