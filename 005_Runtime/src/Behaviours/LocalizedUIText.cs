/*
 * Shows localized text on a UI Text component and supplies its font, area and alignment to the
 * text-behaviour base class. Awake caches the Text and creates one reusable measurement settings
 * value and two TextGenerators. Every measurement is built from those settings with both overflow
 * modes set to Overflow, so widths and heights come from unwrapped text. The helpers for line
 * height, character width and wrapping read the component's font, so they need Awake to have run
 * and the Text to have a font.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Localization.Behaviours
{
	[AddComponentMenu("Localization/Localized UI Text")]
	internal class LocalizedUIText : LocalizedTextBehaviour
	{
		protected UnityEngine.UI.Text uiText;
		/// <summary>
		/// Holds the anchor in use before the latest switch into RTL, which ResetRtlAlignment
		/// restores.
		/// </summary>
		protected TextAnchor alignmentBeforeRtl = TextAnchor.LowerLeft;

		private static string LineHeightMeasurementString = "Line Height Measurement";
		private char[] NewLineSeparators = { '\n' };

		private TextGenerationSettings textMeasurementSettings;
		private TextGenerator lineHeightMeasureGenerator;
		private TextGenerator textExtentsMeasureGenerator;

		protected void Awake()
		{
			uiText = GetComponent<UnityEngine.UI.Text>();
			textMeasurementSettings = new TextGenerationSettings();
			lineHeightMeasureGenerator = new TextGenerator();
			textExtentsMeasureGenerator = new TextGenerator();
		}

		protected override void LocalizedTextUpdate(string newText)
		{
			if (uiText != null && uiText.text != newText)
			{
				uiText.text = newText;
			}
		}

		protected override void SetRtlAlignment()
		{
			alignmentBeforeRtl = uiText.alignment;
			// Only the three left anchors are mirrored to the right; centre and right anchors are
			// left as they are.
			switch (uiText.alignment)
			{
				// Upper left to upper right
				case TextAnchor.UpperLeft:
					uiText.alignment = TextAnchor.UpperRight;
				break;

				// Middle left to middle right
				case TextAnchor.MiddleLeft:
					uiText.alignment = TextAnchor.MiddleRight;
				break;

				// Lower left to lower right
				case TextAnchor.LowerLeft:
					uiText.alignment = TextAnchor.LowerRight;
				break;
			}
		}

		protected override void ResetRtlAlignment()
		{
			uiText.alignment = alignmentBeforeRtl;
		}

		/// <summary>
		/// Overwrites the shared field each call and returns it; because TextGenerationSettings is
		/// a struct, the caller receives a copy.
		/// </summary>
		private TextGenerationSettings GetSettingsForMeasurement(int fontSize)
		{
			textMeasurementSettings.font = uiText.font;
			textMeasurementSettings.fontSize = fontSize;
			textMeasurementSettings.fontStyle = uiText.fontStyle;
			textMeasurementSettings.lineSpacing = uiText.lineSpacing;
			textMeasurementSettings.verticalOverflow = VerticalWrapMode.Overflow;
			textMeasurementSettings.horizontalOverflow = HorizontalWrapMode.Overflow;
			textMeasurementSettings.updateBounds = true;
			return textMeasurementSettings;
		}

		private float GetLineHeight(int fontSize)
		{
			float lineHeight = 0.0f;
			TextGenerationSettings settings = GetSettingsForMeasurement(fontSize);
			// Uses the first generated line of a fixed sample string as the line height for this
			// font size.
			lineHeightMeasureGenerator.Populate(LineHeightMeasurementString, settings);
			UILineInfo[] lines = lineHeightMeasureGenerator.GetLinesArray();
			if (lines != null && lines.Length > 0)
			{
				lineHeight = lines[0].height;
			}
			else
			{
				// Fallback when no line was generated, for example font size 20 with line spacing
				// 1.0 gives 20.
				lineHeight = fontSize * uiText.lineSpacing;
			}
			return lineHeight;
		}

		private float MeasureLineWidth(string line, int fontSize, TextGenerationSettings generatorSettings)
		{
			textExtentsMeasureGenerator.Populate(line, generatorSettings);
			return textExtentsMeasureGenerator.rectExtents.width;
		}

		private float GetCharacterWidth(char character, int fontSize)
		{
			float width = 0.0f;
			CharacterInfo info;
			// Control characters, and characters the font gives no info for, count as zero width;
			// otherwise the glyph advance is used.
			if (!char.IsControl(character) && uiText.font.GetCharacterInfo(character, out info, fontSize, uiText.fontStyle))
			{
				width = info.advance;
			}
			return width;
		}

		private bool IsLineEnding(char character)
		{
			return character == '\n';
		}

		private string AutoWrapText(string text, int fontSize, float maxWidth)
		{
			// Asks the font to add these glyphs at this size and style to its texture before
			// measuring.
			uiText.font.RequestCharactersInTexture(text, fontSize, uiText.fontStyle);

			List<string> lines = new List<string>(text.Split(NewLineSeparators, StringSplitOptions.None));

			// Check for any occurrences of the Carriage Return (CR) character (\r) prefixed in front of the LF (\n)
			// and remove them from the end of the lines.
			for (int i = 0; i < lines.Count; ++i)
			{
				string line = lines[i];
				int lastIndex = line.Length;
				if (lastIndex > 0 && line[lastIndex - 1] == '\r')
				{
					lines[i] = line.Remove(lastIndex - 1);
				}
			}

			TextGenerationSettings settings = GetSettingsForMeasurement(fontSize);

			StringBuilder autoWrapStringBuilder = new StringBuilder(text.Length);

			for (int i = 0; i < lines.Count; ++i)
			{
				string line = lines[i];
				int wrapIndex = 0;
				bool found = false;

				// Walks back from the end to the last whitespace before the cut and drops it and
				// everything after it, repeating until the line fits. For example, "aa bb cc" cuts
				// at index 5 to "aa bb", then at index 2 to "aa". Reaching index 1 with no
				// whitespace sets found and ends the search; index 0 is never checked.
				while (MeasureLineWidth(line, fontSize, settings) > maxWidth && !found)
				{
					for (int j = line.Length - 1; j > 0; --j)
					{
						if (char.IsWhiteSpace(line[j]))
						{
							line = line.Substring(0, j);
							wrapIndex = j;
							break;
						}
						else if (j == 1)
						{
							found = true;
						}
					}
				}

				if (wrapIndex != 0)
				{
					// Emits the fitted part, then queues the rest of the original line, starting
					// with its whitespace character, as the next line. For the example above, the
					// output is "aa" and " bb cc" is wrapped next.
					string wrapLine = line.Substring(0, wrapIndex);
					autoWrapStringBuilder.Append(wrapLine);
					autoWrapStringBuilder.Append('\n');

					string remainder = lines[i].Substring(wrapIndex, lines[i].Length - wrapIndex);
					lines.Insert(i + 1, remainder);
				}
				else
				{
					autoWrapStringBuilder.Append(line);
					autoWrapStringBuilder.Append('\n');
				}
			}

			// Every line, the last one included, ends with a newline.
			return autoWrapStringBuilder.ToString();
		}

		private Vector2 MeasureAutoWrapText(string text, int fontSize)
		{
			TextGenerationSettings settings = GetSettingsForMeasurement(fontSize);
			textExtentsMeasureGenerator.Populate(text, settings);
			float width = textExtentsMeasureGenerator.rectExtents.width;
			float height = textExtentsMeasureGenerator.rectExtents.height;
			return new Vector2(width, height);
		}

		protected override void GetFontParameters(out UnityEngine.Font font, out UnityEngine.FontStyle fontStyle, out int fontSize, out float lineSpacing)
		{
			font = uiText.font;
			fontStyle = uiText.fontStyle;
			fontSize = uiText.fontSize;
			lineSpacing = uiText.lineSpacing;
		}

		protected override UnityEngine.Vector2 GetTextAreaSize()
		{
			float width = uiText.rectTransform.rect.width;
			float height = uiText.rectTransform.rect.height;
			return new UnityEngine.Vector2(width, height);
		}

		protected override bool WrappingEnabled()
		{
			// Reports wrapping only when the Text wraps horizontally.
			return uiText.horizontalOverflow == HorizontalWrapMode.Wrap;
		}
	}
}
