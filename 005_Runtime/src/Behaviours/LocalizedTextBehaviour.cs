using System.Collections.Generic;
using UnityEngine;
using Localization.Internal;

namespace Localization.Behaviours
{
	[AddComponentMenu("")]
	public abstract class LocalizedTextBehaviour : MonoBehaviour
	{
		[SerializeField, Tooltip("Localized text ID.")]
		private string sourceText;
		[Tooltip("Should this text have multiple lines.")]
		public bool IsMultiLine;
		private bool previousRtl = false;
		private System.DateTime lastTextUpdate = System.DateTime.MinValue;

		protected abstract void LocalizedTextUpdate(string newText);
		protected abstract void SetRtlAlignment();
		protected abstract void ResetRtlAlignment();
		protected abstract void GetFontParameters(out UnityEngine.Font font, out UnityEngine.FontStyle fontStyle, out int fontSize, out float lineSpacing);
		protected abstract UnityEngine.Vector2 GetTextAreaSize();
		protected abstract bool WrappingEnabled();

		/// <summary>
		/// Gets or sets the source text. When you are using this, also make sure that the
		/// localized text has been generated and added to database if you want to see a
		/// difference.
		/// </summary>
		/// <value>The source text.</value>
		public string SourceText
		{
			get
			{
				return sourceText;
			}
			set
			{
				sourceText = value;
				UpdateLocalizedText();
			}
		}

		/// <summary>
		/// Gets the localized text.
		/// </summary>
		/// <value>The localized text.</value>
		public string LocalizedText { get; private set; }

		/// <summary>
		/// Text is localized to a language that is displayed Right To Left (RTL).
		/// </summary>
		/// <value><c>true</c> if right to left; otherwise, <c>false</c>.</value>
		public bool RTL { get; private set; }

		/// <summary>
		/// Text is localized using Arabic numbers (0-9) instead of Latin numbers (0-9).
		/// </summary>
		/// <value><c>true</c> if arabic numbers; otherwise, <c>false</c>.</value>
		public bool ArabicNumbers { get; private set; }

		protected void Start()
		{
			if (lastTextUpdate == System.DateTime.MinValue)
			{
				UpdateLocalizedText();
			}
		}

		protected void Update()
		{
			if (System.DateTime.Compare(Localization.LastLocalizationChange, lastTextUpdate) > 0)
			{
				lastTextUpdate = System.DateTime.Now;
				UpdateLocalizedText();
			}
		}

		private void UpdateLocalizedText()
		{
			string text = Localization.LT(sourceText, IsMultiLine);
			previousRtl = RTL;
			RTL = Localization.IsRTL();
			ArabicNumbers = Localization.IsArabicNumbers();

			if (previousRtl != RTL)
			{
				if (RTL)
				{
					SetRtlAlignment();
				}
				else
				{
					// LTR - Both Arabic and Latin
					ResetRtlAlignment();
				}
			}

			List<NodeData> nodes = TextTransformer2.ParseText(text);
			if (RTL)
			{
				Font font;
				FontStyle fontStyle;
				int fontSize;
				float lineSpacing;
				GetFontParameters(out font, out fontStyle, out fontSize, out lineSpacing);
				TextNodeAutoWrapper.SetMeasurementParameters(font, fontStyle, fontSize, lineSpacing);
				nodes = TextNodeAutoWrapper.AutoWrapNodes(nodes, GetTextAreaSize().x);
			}


			if (RTL)
			{
				nodes = TextTransformer2.FlipNodes(nodes);
			}

			text = TextTransformer2.ReconstructText(nodes);
			text = ArabicTextSupport.ContextualizeCharacters(text);
			if (RTL || ArabicNumbers)
			{
				text = ArabicTextSupport.ConvertNumbers(text, false, ArabicNumbers);
			}
			LocalizedText = text;
			LocalizedTextUpdate(LocalizedText);
		}
	}
}
