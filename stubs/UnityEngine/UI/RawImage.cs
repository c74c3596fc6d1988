// Part of the Unity stand-in: stands in for UnityEngine.UI.RawImage, a UI element showing a texture; nothing is drawn.
namespace UnityEngine.UI
{
	public partial class RawImage : MonoBehaviour
	{
		public Texture texture { get; set; }

		/// <summary>Marks the element for a redraw; there is no drawing here.</summary>
		public void SetAllDirty() { }
	}
}
