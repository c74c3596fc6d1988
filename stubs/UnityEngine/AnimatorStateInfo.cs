// Part of the Unity stand-in: AnimatorStateInfo, the state an Animator layer is in.
using System;

namespace UnityEngine
{
	public partial struct AnimatorStateInfo
	{
		private readonly int m_FullPath;
		private readonly int m_ShortName;

		internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
		{
			m_FullPath = fullPathHash;
			m_ShortName = shortNameHash;
			this.normalizedTime = normalizedTime;
		}

		public int fullPathHash => m_FullPath;
		public int shortNameHash => m_ShortName;
		public float normalizedTime { get; }

		/// <summary>True when the state is the one named, alone or as "Layer.State".</summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return m_FullPath != 0 && (hash == m_FullPath || hash == m_ShortName);
		}
	}
}
