/*
 * Shows localized text on a 3D TextMesh by filling in the text-behaviour hooks. Text, font
 * settings and alignment are read from or written to the TextMesh fetched in Awake. The text area
 * has no bounds and wrapping is reported as off, so right-to-left lines are never broken for
 * width.
 */
using UnityEngine;

namespace Localization.Behaviours
{
	[AddComponentMenu("Localization/Localized Text Mesh")]
	internal class LocalizedTextMesh : LocalizedTextBehaviour
	{
		/// <summary>
		/// May be null if the object has no TextMesh; only the text update checks for that.
		/// </summary>
		protected TextMesh textMesh;

		private TextAlignment alignmentBeforeRtl = TextAlignment.Center;

		protected void Awake()
		{
			textMesh = GetComponent<TextMesh>();
		}

		protected override void LocalizedTextUpdate(string newText)
		{
			if (textMesh != null && textMesh.text != newText)
			{
				textMesh.text = newText;
			}
		}

		protected override void SetRtlAlignment()
		{
			// Saved on every switch into RTL so that ResetRtlAlignment can restore it.
			alignmentBeforeRtl = textMesh.alignment;
			// Only left alignment is mirrored; centre and right stay as they are.
			if (textMesh.alignment == TextAlignment.Left)
			{
				textMesh.alignment = TextAlignment.Right;
			}
		}

		protected override void ResetRtlAlignment()
		{
			textMesh.alignment = alignmentBeforeRtl;
		}

		protected override void GetFontParameters(out UnityEngine.Font font, out UnityEngine.FontStyle fontStyle, out int fontSize, out float lineSpacing)
		{
			font = textMesh.font;
			fontStyle = textMesh.fontStyle;
			fontSize = textMesh.fontSize;
			lineSpacing = textMesh.lineSpacing;
		}

		protected override UnityEngine.Vector2 GetTextAreaSize()
		{
			// Positive infinity is the width handed to the node wrapper for right-to-left text.
			float width = float.PositiveInfinity;
			float height = float.PositiveInfinity;
			return new UnityEngine.Vector2(width, height);
		}

		protected override bool WrappingEnabled()
		{
			return false;
		}
	}
}
