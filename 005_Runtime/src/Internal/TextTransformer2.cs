/*
 * Splits a localized string into a flat list of tag, line-break and text nodes, marking each text
 * run as Arabic or not, so that callers can reorder the runs and rebuild a string.
 * ParseText(string) moves a private Tokenizer cursor over the input and hands each position to
 * ParseNewLine, ParseTag or the run parser. Each of these advances the shared scan position past
 * what it consumed. FlipNodes nests the flat list into a NodeHierarchy by tag pairs, runs its
 * regroup and reverse steps and flattens it again. ReconstructText joins the nodes' string forms.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Localization.Internal
{
	internal class TextTransformer2
	{
		private const char TagStartCharacter = '<';
		private const char TagEndCharacter = '>';
		private const char TagTerminatorCharacter = '/';
		private const char LineEndCharacter = '\n';
		private const char CarriageReturnCharacter = '\r';

		/// <summary>
		/// Cursor over the input string; every parse method reads from and moves the same
		/// scanLocation.
		/// </summary>
		private class Tokenizer
		{
			private int scanLocation;
			private string text;

			public int ScanLocation
			{
				get { return scanLocation; }
			}
			public string Text
			{
				get { return text; }
			}
			public char CurrentCharacter
			{
				// Indexes without a bounds check, so callers must ensure the end has not been
				// reached.
				get { return text[scanLocation]; }
			}

			public Tokenizer(string text)
			{
				scanLocation = 0;
				this.text = text;
			}

			public char GetNextCharacter()
			{
				// Returns the character at the cursor, then advances past it.
				return text[scanLocation++];
			}

			public bool HasReachedEnd()
			{
				return scanLocation >= text.Length;
			}

			public void RevertToPosition(int position)
			{
				scanLocation = position;
			}

			public void RevertRelativePosition(int offset)
			{
				scanLocation = scanLocation + offset;
			}

			/// <summary>
			/// End is exclusive, so GetSubstring(0, 3) of "&lt;b&gt;x" gives "&lt;b&gt;".
			/// </summary>
			public string GetSubstring(int start, int end)
			{
				int substringLength = end - start;
				return text.Substring(start, substringLength);
			}

			/// <summary>
			/// Leaves the cursor just past the found character, or at the end of the text when it
			/// is not found.
			/// </summary>
			public bool MoveToNextOccurence(char character)
			{
				bool locatedNextChar = false;
				while (scanLocation < text.Length)
				{
					locatedNextChar = text[scanLocation++] == character;
					if (locatedNextChar)
					{
						break;
					}
				}
				return locatedNextChar;
			}
		}

		/// <summary>
		/// For "&lt;b&gt;" this returns the text "&lt;b&gt;" with IsEnd false, and for "&lt;/b&gt;"
		/// it returns IsEnd true, because a closing tag has '/' right after '&lt;'. With no '&gt;'
		/// ahead, the cursor is restored and null is returned, so the caller parses the '&lt;' as
		/// text instead.
		/// </summary>
		private static Tag ParseTag(Tokenizer tokenizer)
		{
			if (tokenizer.CurrentCharacter != TagStartCharacter)
			{
				return null;
			}
			int begin = tokenizer.ScanLocation;
			bool endOfTagFound = tokenizer.MoveToNextOccurence(TagEndCharacter);
			if (!endOfTagFound)
			{
				tokenizer.RevertToPosition(begin);
				return null;
			}
			bool isEnd = false;
			int end = tokenizer.ScanLocation;
			string tag = tokenizer.GetSubstring(begin, end);
			if (tag.Length > 1)
			{
				isEnd = (tag[1] == TagTerminatorCharacter);
			}
			return new Tag(tag, isEnd);
		}

		private static NewLine ParseNewLine(Tokenizer tokenizer)
		{
			int begin = tokenizer.ScanLocation;
			tokenizer.GetNextCharacter();
			// Consumes one '\n' plus an immediately following '\r', so "\n\r" becomes one NewLine
			// node; any other following character is put back.
			if (!tokenizer.HasReachedEnd() && tokenizer.GetNextCharacter() != CarriageReturnCharacter)
			{
				tokenizer.RevertRelativePosition(-1);
			}
			int end = tokenizer.ScanLocation;
			string newLineText = tokenizer.GetSubstring(begin, end);
			return new NewLine(newLineText);
		}

		private static bool IsSpaceCharacter(char character)
		{
			return Char.IsWhiteSpace(character);
		}

		/// <summary>
		/// '&lt;', '&gt;' and '\n' end a text run so that tags and line breaks become their own
		/// nodes.
		/// </summary>
		private static bool IsTextCharacter(char character)
		{
			switch (character)
			{
				case TagStartCharacter:
				case TagEndCharacter:
				case LineEndCharacter:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts ASCII digits, A-Z, a-z and code points 192 to 255.
		/// </summary>
		private static bool IsLatinCharacter(char character)
		{
			int codePoint = (int)character;
			if (codePoint < 48 || codePoint > 57) // Latin numbers (0-9)
			{
				if (codePoint < 65 || codePoint > 90) // Basic latin characters (A-Z)
				{
					if (codePoint < 97 || codePoint > 122) // Basic latin characters (a-z)
					{
						if (codePoint < 192 || codePoint > 247) // Latin-1 supplement uppercase characters
						{
							if (codePoint < 248 || codePoint > 255) // Latin-1 supplement lowercase characters
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		private static Text ParseText(Tokenizer tokenizer)
		{
			int begin = tokenizer.ScanLocation;
			int end = tokenizer.ScanLocation;

			// Find out whether to start parsing arabic or not. This is done to make it possible to send 
			// arabic text that contains some non-arabic characters in the middle (and vice versa) and
			// make sure that non-arabic characters won't end up blocking the parsing of the string.
			bool arabic = false;
			// The first Arabic or Latin character ahead decides the run's kind; if neither
			// appears, the run is treated as non-Arabic.
			for (int i = tokenizer.ScanLocation; i < tokenizer.Text.Length; ++i)
			{
				if (ArabicTextSupport.IsArabicCharacter(tokenizer.Text[i]))
				{
					arabic = true;
					break;
				}
				if (IsLatinCharacter(tokenizer.Text[i]))
				{
					arabic = false;
					break;
				}
			}

			bool foundNeededChar = false;
			bool foundWhitespaceToRevertTo = false;
			int whitespaceLocationToRevertTo = 0;
			while (!tokenizer.HasReachedEnd())
			{
				char nextChar = tokenizer.GetNextCharacter();

				if (IsSpaceCharacter(nextChar))
				{
					// Records the position just after the most recent whitespace as the place to
					// split if the script changes.
					whitespaceLocationToRevertTo = tokenizer.ScanLocation;
					foundWhitespaceToRevertTo = true;
				}

				if (arabic)
				{
					if (IsLatinCharacter(nextChar))
					{
						foundNeededChar = true;
					}
					else if (ArabicTextSupport.IsArabicCharacter(nextChar))
					{
						foundNeededChar = false;
						foundWhitespaceToRevertTo = false;
					}
				}
				else if (!arabic)
				{
					if (ArabicTextSupport.IsArabicCharacter(nextChar))
					{
						foundNeededChar = true;
					}
					else if (IsLatinCharacter(nextChar))
					{
						foundNeededChar = false;
						foundWhitespaceToRevertTo = false;
					}
				}

				// A run is cut only after both a whitespace and a character of the other script
				// have been seen. Example: "abc def سلام" splits after the space at index 7,
				// giving the non-Arabic run "abc def ". "سلام abc" gives the Arabic run "سلام",
				// because the -1 leaves the space for the following run. "abcسلام" has no
				// whitespace, so it stays one run.
				if (foundNeededChar && foundWhitespaceToRevertTo)
				{
					int locationModifier = (arabic) ? -1 : 0;
					tokenizer.RevertToPosition(whitespaceLocationToRevertTo + locationModifier);
					break;
				}

				if (!IsTextCharacter(nextChar))
				{
					tokenizer.RevertRelativePosition(-1);
					break;
				}
			}

			// Always consume at least one character so that parsing keeps moving forward.
			if (tokenizer.ScanLocation <= begin && !tokenizer.HasReachedEnd())
			{
				// Covers a lone '<' with no closing '>': the loop puts it back at once, so this
				// step makes it a one-character text run.
				tokenizer.RevertToPosition(begin + 1);
			}

			end = tokenizer.ScanLocation;
			return new Text(tokenizer.GetSubstring(begin, end), arabic);
		}

		/// <summary>
		/// rootNode is the node currently being filled: an opening tag adds a child node and
		/// descends into it, and a closing tag either sets that node's right tag and climbs to its
		/// parent or, when there is no parent, is added as a plain child.
		/// </summary>
		private static NodeHierarchy CreateHierarchyFromNodes(List<NodeData> nodeData)
		{
			NodeHierarchy rootNode = new NodeHierarchy();
			for (int i = 0; i < nodeData.Count; ++i)
			{
				Type type = nodeData[i].GetType();
				if (type == typeof(Tag))
				{
					Tag tag = nodeData[i] as Tag;
					if (!tag.IsEnd)
					{
						NodeHierarchy node = new NodeHierarchy();
						node.Left = tag;
						rootNode.AddChild(node);
						rootNode = node;
					}
					else if (rootNode.Parent == null)
					{
						rootNode.AddChild(tag);
					}
					else
					{
						if (rootNode.Right == null)
						{
							rootNode.Right = tag;
						}
						rootNode = rootNode.Parent;
					}
				}
				else if (type == typeof(Text))
				{
					rootNode.AddChild(nodeData[i]);
				}
				else if (type == typeof(NewLine))
				{
					rootNode.AddChild(nodeData[i]);
				}
			}
			return rootNode;
		}

		public static List<NodeData> ParseText(string input)
		{
			// Turns the two-character escapes backslash-n and backslash-r into real line-break
			// characters before tokenizing.
			input = input.Replace("\\n", "\n").Replace("\\r", "\r");
			Tokenizer tokenizer = new Tokenizer(input);
			List<NodeData> nodes = new List<NodeData>();
			while (!tokenizer.HasReachedEnd())
			{
				char character = tokenizer.GetNextCharacter();
				if (character == LineEndCharacter)
				{
					// Revert one step back in case there was some line break present before the line end character.
					tokenizer.RevertRelativePosition(-1);
					NewLine newLine = ParseNewLine(tokenizer);
					if (newLine != null)
						nodes.Add(newLine);
				}
				else if (character == TagStartCharacter)
				{
					// Revert one step back in case we stumbled upon a tag start but it wasn't a proper tag.
					tokenizer.RevertRelativePosition(-1);
					Tag tag = ParseTag(tokenizer);
					if (tag != null)
					{
						nodes.Add(tag);
					}
					else
					{
						Text text = ParseText(tokenizer);
						if (text != null)
						{
							nodes.Add(text);
						}
					}
				}
				else
				{
					// Revert one step back in case we stumbled upon a normal character
					tokenizer.RevertRelativePosition(-1);
					Text text = ParseText(tokenizer);
					if (text != null)
					{
						nodes.Add(text);
					}
				}
			}
			return nodes;
		}

		public static List<NodeData> FlipNodes(List<NodeData> nodes)
		{
			NodeHierarchy root = TextTransformer2.CreateHierarchyFromNodes(nodes);
			root.RegroupNestedNewLine();
			root.ReverseChildren();
			return root.Flatten();
		}

		public static string ReconstructText(List<NodeData> nodes)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < nodes.Count; ++i)
			{
				// Output is just each node's ToString in list order, so it reflects whatever order
				// FlipNodes produced.
				stringBuilder.Append(nodes[i].ToString());
			}
			return stringBuilder.ToString();
		}
	}
}
