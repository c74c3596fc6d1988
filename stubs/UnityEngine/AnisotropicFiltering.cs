// Part of the Unity stand-in: the AnisotropicFiltering enum.
namespace UnityEngine
{
	public enum AnisotropicFiltering
	{
		Disable = 0,
		Enable = 1,
		ForceEnable = 2
	}
}
