// Part of the Unity stand-in: stands in for UnityEngine.Material, which keeps its shader and the textures set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		private readonly Dictionary<int, Texture> m_Textures = new Dictionary<int, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of the source material: its shader, name and textures.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<int, Texture> pair in source.m_Textures) m_Textures[pair.Key] = pair.Value;
		}

		public Shader shader { get; set; }

		public void SetTexture(int nameID, Texture value)
		{
			m_Textures[nameID] = value;
		}

		public Texture GetTexture(int nameID)
		{
			Texture value;
			return m_Textures.TryGetValue(nameID, out value) ? value : null;
		}
	}
}
