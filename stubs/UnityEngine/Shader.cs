// Part of the Unity stand-in: stands in for UnityEngine.Shader: the ids of shader property names, shaders found by name (placeholders, nothing is drawn) and the global shader values, which are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIDs = new Dictionary<string, int>();
		private static readonly Dictionary<int, float> s_GlobalFloats = new Dictionary<int, float>();
		private static readonly Dictionary<int, Color> s_GlobalColors = new Dictionary<int, Color>();

		/// <summary>The same id for the same name, a new one for each new name.</summary>
		public static int PropertyToID(string name)
		{
			lock (s_PropertyIDs)
			{
				int id;
				if (!s_PropertyIDs.TryGetValue(name, out id))
				{
					id = s_PropertyIDs.Count + 1;
					s_PropertyIDs.Add(name, id);
				}
				return id;
			}
		}

		/// <summary>The shader of that name: the shaders are the engine's art, so each name finds a placeholder shader of that name.</summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}

		public static void SetGlobalFloat(string name, float value) { s_GlobalFloats[PropertyToID(name)] = value; }
		public static float GetGlobalFloat(string name) { float value; return s_GlobalFloats.TryGetValue(PropertyToID(name), out value) ? value : 0f; }
		public static void SetGlobalColor(string name, Color value) { s_GlobalColors[PropertyToID(name)] = value; }
		public static Color GetGlobalColor(string name) { Color value; return s_GlobalColors.TryGetValue(PropertyToID(name), out value) ? value : new Color(0f, 0f, 0f, 0f); }
	}
}
