// Part of the Unity stand-in: Material, the shader, the render queue and the property values set on it (colours, floats,
// vectors, textures with their offset and scale, keywords), by name or by Shader.PropertyToID id. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector4> m_TextureST = new Dictionary<string, Vector4>();
		private HashSet<string> m_Keywords = new HashSet<string>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>A copy of the source material: its shader, name, render queue and values.</summary>
		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			shader = source.shader;
			name = source.name;
			// Reading renderQueue gives -1 here until it is set, unlike Unity, which reports the
			// shader's own queue, so a copy of a fresh material also holds -1.
			renderQueue = source.renderQueue;
		}

		public Shader shader { get; set; }

		/// <summary>The render queue; -1 (the default) means the shader's own.</summary>
		public int renderQueue { get; set; } = -1;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>True when a value is held under the name (no shader declares properties here).</summary>
		public bool HasProperty(string propertyName)
		{
			return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName)
				|| m_Textures.ContainsKey(propertyName) || m_TextureST.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return m_Vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(int nameID, Texture texture) { SetTexture(Shader.PropertyName(nameID), texture); }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.PropertyName(nameID)); }

		private Vector4 TextureST(string propertyName) { Vector4 st; return m_TextureST.TryGetValue(propertyName, out st) ? st : new Vector4(1f, 1f, 0f, 0f); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Vector4 st = TextureST(propertyName); m_TextureST[propertyName] = new Vector4(st.x, st.y, offset.x, offset.y); }
		public Vector2 GetTextureOffset(string propertyName) { Vector4 st = TextureST(propertyName); return new Vector2(st.z, st.w); }
		public void SetTextureScale(string propertyName, Vector2 scale) { Vector4 st = TextureST(propertyName); m_TextureST[propertyName] = new Vector4(scale.x, scale.y, st.z, st.w); }
		public Vector2 GetTextureScale(string propertyName) { Vector4 st = TextureST(propertyName); return new Vector2(st.x, st.y); }

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Colors = new Dictionary<string, Color>(mat.m_Colors);
			m_Floats = new Dictionary<string, float>(mat.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
			m_TextureST = new Dictionary<string, Vector4>(mat.m_TextureST);
			m_Keywords = new HashSet<string>(mat.m_Keywords);
		}

		/// <summary>Interpolates the colours and floats that both materials hold.</summary>
		public void Lerp(Material start, Material end, float t)
		{
			foreach (KeyValuePair<string, Color> c in start.m_Colors)
			{
				Color e;
				if (end.m_Colors.TryGetValue(c.Key, out e)) m_Colors[c.Key] = Color.Lerp(c.Value, e, t);
			}
			foreach (KeyValuePair<string, float> f in start.m_Floats)
			{
				float e;
				if (end.m_Floats.TryGetValue(f.Key, out e)) m_Floats[f.Key] = Mathf.Lerp(f.Value, e, t);
			}
		}
	}
}
