// Part of the Unity stand-in: AnimatorStateInfo, the state an Animator layer is in.
using System;

namespace UnityEngine
{
	public partial struct AnimatorStateInfo
	{
		private readonly int m_FullPath;

		internal AnimatorStateInfo(int fullPathHash) { m_FullPath = fullPathHash; }

		public int fullPathHash => m_FullPath;
	}
}
