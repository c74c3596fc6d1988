// Part of the Unity stand-in: Animator. Nothing is animated: it keeps its parameters, its speed and the state each layer was sent to.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) { bool value; return m_Bools.TryGetValue(name, out value) && value; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float value; return m_Floats.TryGetValue(name, out value) ? value : 0f; }

		/// <summary>Sends the layer to the state, starting at the normalized time offset (the blend itself is not run).</summary>
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			m_States[layer] = new AnimatorStateInfo(stateName, normalizedTimeOffset);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			return m_States.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo();
		}
	}
}
