// Part of the Unity stand-in: stands in for UnityEngine.UI.VertexHelper, the vertices a UI element is drawn with (none here: nothing is drawn).
namespace UnityEngine.UI
{
	public partial class VertexHelper
	{
		public void Clear() { }
	}
}
