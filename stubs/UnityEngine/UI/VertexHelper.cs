// Part of the Unity stand-in: stands in for UnityEngine.UI.VertexHelper, the vertices a UI element is drawn with.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class VertexHelper
	{
		private readonly List<Vector3> m_Positions = new List<Vector3>();

		public int currentVertCount => m_Positions.Count;

		public void Clear() { m_Positions.Clear(); }
	}
}
