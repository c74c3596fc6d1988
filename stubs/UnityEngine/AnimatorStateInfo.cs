// Part of the Unity stand-in: stands in for UnityEngine.AnimatorStateInfo, the state an Animator layer is in.
namespace UnityEngine
{
	public partial struct AnimatorStateInfo
	{
		private readonly string m_Name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			m_Name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		public bool IsName(string name) { return m_Name == name; }
	}
}
