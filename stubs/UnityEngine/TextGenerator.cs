// Part of the Unity stand-in: stands in for UnityEngine.TextGenerator, which lays text out to measure it. Plain: a line
// per '\n' (no wrapping, rich-text tags count as characters), each character as wide as Font gives it for the font
// size, each line fontSize * lineSpacing high.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class TextGenerator
	{
		private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

		public Rect rectExtents { get; private set; }

		public bool Populate(string str, TextGenerationSettings settings)
		{
			m_Lines.Clear();
			int lineHeight = Mathf.RoundToInt(settings.fontSize * settings.lineSpacing);
			float width = 0f;
			foreach (string line in (str ?? "").Split('\n'))
			{
				float lineWidth = 0f;
				foreach (char ch in line) lineWidth += Font.Advance(ch, settings.fontSize);
				width = Mathf.Max(width, lineWidth);
				m_Lines.Add(new UILineInfo { height = lineHeight });
			}
			rectExtents = new Rect(0f, 0f, width, m_Lines.Count * lineHeight);
			return true;
		}

		public UILineInfo[] GetLinesArray()
		{
			return m_Lines.ToArray();
		}
	}
}
