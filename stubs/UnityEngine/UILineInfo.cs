// Part of the Unity stand-in: stands in for UnityEngine.UILineInfo, a line laid out by a TextGenerator.
namespace UnityEngine
{
	public partial struct UILineInfo
	{
		public int height;
	}
}
