// Part of the Unity stand-in: Color's gamma and linear forms (the alpha stays as it is).
namespace UnityEngine
{
	public partial struct Color
	{
		public Color linear => new Color(Mathf.GammaToLinearSpace(r), Mathf.GammaToLinearSpace(g), Mathf.GammaToLinearSpace(b), a);
		public Color gamma => new Color(Mathf.LinearToGammaSpace(r), Mathf.LinearToGammaSpace(g), Mathf.LinearToGammaSpace(b), a);
	}
}
