// Part of the Unity stand-in: stands in for UnityEngine.Shader: the ids of shader property names.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, int> s_PropertyIDs = new Dictionary<string, int>();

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
	}
}
