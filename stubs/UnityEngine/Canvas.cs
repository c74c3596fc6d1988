// Part of the Unity stand-in: Canvas, a UI canvas's settings (nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed partial class Canvas : Behaviour
	{
		private static Material s_DefaultMaterial;

		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		public bool pixelPerfect { get; set; }
		public bool overridePixelPerfect { get; set; }
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		/// <summary>The order the canvas is drawn in: its place among the enabled canvases.</summary>
		public int renderOrder => Array.IndexOf(Object.FindObjectsOfType<Canvas>(), this);

		/// <summary>True when no canvas sits above this one in the hierarchy.</summary>
		public bool isRootCanvas
		{
			get
			{
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					if (t.GetComponent<Canvas>() != null) return false;
				}
				return true;
			}
		}

		/// <summary>The screen area the canvas covers: the screen, or its camera's pixel rect.</summary>
		public Rect pixelRect
		{
			get
			{
				if (renderMode != RenderMode.ScreenSpaceOverlay && worldCamera != null) return worldCamera.pixelRect;
				return new Rect(0f, 0f, Screen.width, Screen.height);
			}
		}

		public static void ForceUpdateCanvases() { }

		public static Material GetDefaultCanvasMaterial()
		{
			if (s_DefaultMaterial == null) s_DefaultMaterial = new Material(new Shader("UI/Default")) { name = "Default UI Material" };
			return s_DefaultMaterial;
		}
	}
}
