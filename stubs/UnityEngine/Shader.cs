// Part of the Unity stand-in: Shader, a named shader (nothing is compiled or drawn; Find gives a placeholder of that
// name), the ids of shader property names and the global shader values, which are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIDs = new Dictionary<string, int>();
		private static readonly List<string> s_PropertyNames = new List<string>();
		private static readonly Dictionary<int, float> s_GlobalFloats = new Dictionary<int, float>();
		private static readonly Dictionary<int, Color> s_GlobalColors = new Dictionary<int, Color>();

		public Shader() { }
		public Shader(string name) { this.name = name; }

		/// <summary>The same id for the same name, a new one for each new name.</summary>
		public static int PropertyToID(string name)
		{
			lock (s_PropertyIDs)
			{
				int id;
				if (!s_PropertyIDs.TryGetValue(name, out id))
				{
					s_PropertyNames.Add(name);
					id = s_PropertyNames.Count;
					s_PropertyIDs.Add(name, id);
				}
				return id;
			}
		}

		/// <summary>The property name an id was given for (Material keeps its values by name).</summary>
		internal static string PropertyName(int nameID)
		{
			lock (s_PropertyIDs)
			{
				return nameID > 0 && nameID <= s_PropertyNames.Count ? s_PropertyNames[nameID - 1] : "#" + nameID;
			}
		}

		/// <summary>The shader of that name: the shaders are the engine's art, so each name finds a placeholder shader of that name.</summary>
		public static Shader Find(string name)
		{
			// Unity's Shader.Find gives null for a name no shader has, and one Shader object for
			// the same name; this stub makes a new Shader on every call, so two finds of one name
			// are two objects.
			return new Shader(name);
		}

		public static void SetGlobalFloat(string name, float value) { s_GlobalFloats[PropertyToID(name)] = value; }
		public static float GetGlobalFloat(string name) { float value; return s_GlobalFloats.TryGetValue(PropertyToID(name), out value) ? value : 0f; }
		public static void SetGlobalColor(string name, Color value) { s_GlobalColors[PropertyToID(name)] = value; }
		public static Color GetGlobalColor(string name) { Color value; return s_GlobalColors.TryGetValue(PropertyToID(name), out value) ? value : Color.clear; }
	}
}
