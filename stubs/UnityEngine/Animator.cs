// Part of the Unity stand-in: Animator. There is no controller asset: the animator keeps its parameters (bool, float,
// int, trigger), its speed and, per layer ("Base Layer" only), the state Play or CrossFade last sent it to. Nothing is animated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		private string[] m_Layers = { "Base Layer" };
		private AnimatorStateInfo[] m_States = { new AnimatorStateInfo() };

		public float speed { get; set; } = 1f;
		public int layerCount => m_Layers.Length;

		public string GetLayerName(int layerIndex) { return m_Layers[layerIndex]; }

		/// <summary>Moves the layer to the state at once (the state named alone or as "Layer.State").</summary>
		public void Play(string stateName, int layer)
		{
			SetState(stateName, layer, 0f);
		}

		/// <summary>Sends the layer to the state, starting at the normalized time offset (the blend itself is not run).</summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			SetState(stateName, layer, normalizedTimeOffset);
		}

		private void SetState(string stateName, int layer, float normalizedTime)
		{
			if (layer < 0) layer = 0;
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			string fullPath = stateName.Contains(".") ? stateName : m_Layers[layer] + "." + stateName;
			m_States[layer] = new AnimatorStateInfo(StringToHash(fullPath), StringToHash(shortName), normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return m_States[layerIndex]; }

		private T Get<T>(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }

		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public void SetTrigger(string name) { m_Parameters[name] = true; }
		public void ResetTrigger(string name) { m_Parameters[name] = false; }

		/// <summary>The CRC-32 of the name, as Unity hashes state and parameter names.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}
	}
}
