// Part of the Unity stand-in: QualitySettings, the quality level (Unity's six default levels) and the settings kept as set.
using System;

namespace UnityEngine
{
	public sealed partial class QualitySettings
	{
		private static int s_Level = 5;

		public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

		public static int GetQualityLevel() { return s_Level; }
		/// <summary>
		/// Ignores the flag, which Unity uses to decide whether expensive changes like
		/// anti-aliasing apply.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
		public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(s_Level + 1, applyExpensiveChanges); }
		public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(s_Level - 1, applyExpensiveChanges); }

		public static ColorSpace activeColorSpace => desiredColorSpace;
		/// <summary>
		/// Fixed to Gamma here; Unity takes it from player settings.
		/// </summary>
		public static ColorSpace desiredColorSpace => ColorSpace.Gamma;
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
		public static int antiAliasing { get; set; } = 2;
		public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
		public static float lodBias { get; set; } = 2f;
		public static int masterTextureLimit { get; set; }
		public static int maxQueuedFrames { get; set; } = 2;
		public static int maximumLODLevel { get; set; }
		public static int particleRaycastBudget { get; set; } = 4096;
		public static int pixelLightCount { get; set; } = 4;
		public static int shadowCascades { get; set; } = 4;
		public static float shadowDistance { get; set; } = 150f;
		public static ShadowProjection shadowProjection { get; set; } = ShadowProjection.StableFit;
		public static bool softVegetation { get; set; } = true;
		public static int vSyncCount { get; set; } = 1;
	}
}
