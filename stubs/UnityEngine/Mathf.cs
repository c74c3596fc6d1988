// Part of the Unity stand-in: Mathf's conversions between gamma and linear colour space (the sRGB curves).
using System;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public static float GammaToLinearSpace(float value)
		{
			if (value <= 0.04045f) return value / 12.92f;
			if (value < 1f) return (float)Math.Pow((value + 0.055) / 1.055, 2.4);
			return (float)Math.Pow(value, 2.2);
		}

		public static float LinearToGammaSpace(float value)
		{
			if (value <= 0f) return 0f;
			if (value <= 0.0031308f) return 12.92f * value;
			if (value < 1f) return 1.055f * (float)Math.Pow(value, 0.4166667) - 0.055f;
			return (float)Math.Pow(value, 0.45454545);
		}
	}
}
