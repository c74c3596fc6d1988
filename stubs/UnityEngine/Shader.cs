// Part of the Unity stand-in: Shader, a named shader (nothing is compiled or drawn), and the ids of shader property names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIDs = new Dictionary<string, int>();
		private static readonly List<string> s_PropertyNames = new List<string>();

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
	}
}
