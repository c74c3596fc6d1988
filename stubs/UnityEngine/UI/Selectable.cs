// Part of the Unity stand-in: stands in for UnityEngine.UI.Selectable, the base of UI controls.
namespace UnityEngine.UI
{
	public partial class Selectable : MonoBehaviour
	{
	}
}
