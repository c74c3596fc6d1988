// Part of the Unity stand-in: stands in for UnityEngine.Material, which keeps its shader, render queue and the values set on it (textures, floats, colours, vectors); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		private readonly Dictionary<int, Texture> m_Textures = new Dictionary<int, Texture>();
		private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		private readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();
		private readonly Dictionary<int, Vector4> m_Vectors = new Dictionary<int, Vector4>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of the source material: its shader, name, render queue and values.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<int, Texture> pair in source.m_Textures) m_Textures[pair.Key] = pair.Value;
			foreach (KeyValuePair<int, float> pair in source.m_Floats) m_Floats[pair.Key] = pair.Value;
			foreach (KeyValuePair<int, Color> pair in source.m_Colors) m_Colors[pair.Key] = pair.Value;
			foreach (KeyValuePair<int, Vector4> pair in source.m_Vectors) m_Vectors[pair.Key] = pair.Value;
		}

		public Shader shader { get; set; }

		/// <summary>The render queue; -1 (the default) means the shader's own.</summary>
		public int renderQueue { get; set; } = -1;

		public void SetTexture(int nameID, Texture value)
		{
			m_Textures[nameID] = value;
		}

		public Texture GetTexture(int nameID)
		{
			Texture value;
			return m_Textures.TryGetValue(nameID, out value) ? value : null;
		}

		public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
		public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }

		public void SetFloat(string name, float value) { m_Floats[Shader.PropertyToID(name)] = value; }
		public float GetFloat(string name) { float value; return m_Floats.TryGetValue(Shader.PropertyToID(name), out value) ? value : 0f; }

		public void SetColor(string name, Color value) { m_Colors[Shader.PropertyToID(name)] = value; }
		public Color GetColor(string name) { Color value; return m_Colors.TryGetValue(Shader.PropertyToID(name), out value) ? value : new Color(0f, 0f, 0f, 0f); }

		public void SetVector(string name, Vector4 value) { m_Vectors[Shader.PropertyToID(name)] = value; }
		public Vector4 GetVector(string name) { Vector4 value; return m_Vectors.TryGetValue(Shader.PropertyToID(name), out value) ? value : Vector4.zero; }
	}
}
