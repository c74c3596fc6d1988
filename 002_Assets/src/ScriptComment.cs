/*
 * Stores the editable notes placed on a script stage and converts them to and from a tagged text
 * block. Property setters mark the comment as modified, but only the first change after a load or
 * save notifies the owning stage. Parsing reads a header line of type, pos, col and tex
 * properties, then the body lines up to the closing tag, and hands the remaining properties to the
 * box subclass, the only type built. Serialize writes the same layout back, escaping angle
 * brackets so the body cannot contain the closing tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace CytaZa {
	public abstract class ScriptComment {
		public const string DefaultText = "New comment";
		private readonly CommentType commentType;
		private readonly ScriptStage stage;
		private string text = string.Empty;
		private Vector2 position = Vector2.zero;
		private Color bgColor = Color.green;
		private Color textColor = Color.white;
		private Rect bounds = new Rect();
		private bool isModified = false;
		private bool isLocked = true;
		public ScriptStage Stage { get { return stage; } }
		public string Text {
			get {
				return text;
			}
			set {
				text = value != null ? value : string.Empty;
				SetModified();
			}
		}
		public Vector2 Position {
			get {
				return position;
			}
			set {
				position = value;
				RecalculateBounds();
				SetModified();
			}
		}
		public Color BackgroundColor {
			get {
				return bgColor;
			}
			set {
				bgColor = value;
				SetModified();
			}
		}
		public Color TextColor {
			get {
				return textColor;
			}
			set {
				textColor = value;
				SetModified();
			}
		}
		public Rect Bounds {
			get {
				return bounds;
			}
		}
		internal bool IsLocked {
			get {
				return isLocked;
			}
			set {
				isLocked = value;
			}
		}
		public ScriptComment(CommentType commentType, ScriptStage stage, string text, Vector2 position) {
			this.commentType = commentType;
			this.stage = stage;
			if (text != null) this.text = text;
			else this.text = string.Empty;
			this.position = position;
		}
		protected void RecalculateBounds() {
			bounds = CalculateBounds(position);
		}
		/// <summary>
		/// Forwards to the stage only on the first change; the flag stays set until Serialize runs
		/// with unsetModified, so later edits do not notify the stage again.
		/// </summary>
		protected void SetModified() {
			if (!isModified) {
				isModified = true;
				stage.SetModified();
			}
		}
		internal static ScriptComment Parse(ScriptStage stage, string text) {
			// Comments are built only in the editor for writable stages; elsewhere this returns
			// null. Splitting drops empty entries, so blank lines inside the body are lost.
			if (Application.isEditor && !stage.IsReadOnly) {
				string[] textLines = text.Split(new char[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);
				return Parse(stage, textLines);
			}
			else return null;
		}
		internal static ScriptComment Parse(ScriptStage stage, TextReader reader) {
			return Parse(stage, null, reader);
		}
		/// <summary>
		/// Lines are read even when no comment is built, so the reader always ends just past the
		/// closing tag or at end of input, and the caller can keep reading what follows.
		/// </summary>
		internal static ScriptComment Parse(ScriptStage stage, string firstLine, TextReader reader) {
			bool createComment = Application.isEditor && !stage.IsReadOnly;
			List<string> lines = createComment ? new List<string>() : null;
			if (createComment && firstLine != null) lines.Add(firstLine);
			while (true) {
				string line = reader.ReadLine();
				if (line == null) {
					break;
				}
				if (line.Length > 0 && line == "</comment>") {
					break;
				}
				if (createComment) {
					lines.Add(line);
				}
			}
			if (createComment) {
				return Parse(stage, lines);
			}
			else return null;
		}
		private static ScriptComment Parse(ScriptStage stage, IEnumerable<string> textLines) {
			StringBuilder commentText = new StringBuilder();
			string commentType = null;
			Dictionary<string, string> commentProperties = new Dictionary<string, string>();
			foreach (string line in textLines) {
				if (line == "</comment>") {
					break;
				}
				if (commentType != null) {
					if (commentText.Length > 0) commentText.AppendLine();
					commentText.Append(line);
				}
				else {
					// The prefix is 14 characters long, so the type name runs from there to the
					// next space and properties start after it. A header with no space, or a first
					// line that is not a header, makes the whole parse return null.
					if (line.StartsWith("<comment type=")) {
						int nextIndex = line.IndexOf(' ', 14);
						if (nextIndex != -1) {
							commentType = line.Substring(14, nextIndex - 14);
							ReadProperties(line, nextIndex + 1, commentProperties);
						}
						else return null;
					}
					else return null;
				}
			}
			ScriptComment comment = null;
			string propertyValue;
			// A comment needs both a type and a pos property. The type is matched ignoring case,
			// which accepts the lower-case name that Serialize writes.
			if (commentType != null && commentProperties.TryGetValue("pos", out propertyValue)) {
				object positionValue = ScriptUtility.ParseValue(null, stage.Library, "pos", propertyValue, typeof(Vector2), false, false, null);
				if (positionValue != null && positionValue is Vector2) {
					Vector2 position = (Vector2)positionValue;
					object typeValue = System.Enum.Parse(typeof(CommentType), commentType, true);
					if (typeValue != null && typeValue is CommentType) {
						CommentType type = (CommentType)typeValue;
						string text = commentText.ToString();
						text = text.Replace("&lt;", "<").Replace("&gt;", ">");
						switch (type) {
							case CommentType.Box:
								comment = ScriptCommentBox.Parse(stage, text, position, commentProperties);
								break;
						}
					}
				}
			}
			if (comment != null) {
				// Pre-setting the flag makes the colour setters skip stage.SetModified, so loading
				// a comment does not mark the stage changed; the flag is cleared again afterwards.
				comment.isModified = true;
				string value;
				if (commentProperties.TryGetValue("col", out value)) {
					object colorValue = ScriptUtility.ParseValue(null, stage.Library, "col", value, typeof(Color), false, false, null);
					if (colorValue != null && colorValue is Color) {
						comment.BackgroundColor = (Color)colorValue;
					}
				}
				if (commentProperties.TryGetValue("tex", out value)) {
					object colorValue = ScriptUtility.ParseValue(null, stage.Library, "tex", value, typeof(Color), false, false, null);
					if (colorValue != null && colorValue is Color) {
						comment.TextColor = (Color)colorValue;
					}
				}
				comment.isModified = false;
			}
			return comment;
		}
		/// <summary>
		/// Splits name=value pairs whose values may contain spaces: a value ends at the last space
		/// before the next '=', or at '&gt;' for the last pair. For "a=1 2 b=3&gt;" from index 0,
		/// the first '=' is at 1, the next at 7 and the space before it at 5, giving a="1 2"; from
		/// index 6 the pair ends at '&gt;' at 9, giving b="3". Parsing stops silently when no '='
		/// or no end is found.
		/// </summary>
		private static void ReadProperties(string line, int index, Dictionary<string, string> properties) {
			while (index < line.Length) {
				int equalsIndex = line.IndexOf('=', index);
				if (equalsIndex != -1) {
					int nextIndex = line.IndexOf('=', equalsIndex + 1);
					if (nextIndex != -1) {
						nextIndex = line.LastIndexOf(' ', nextIndex);
					}
					else {
						nextIndex = line.IndexOf('>', equalsIndex + 1);
					}
					if (nextIndex != -1) {
						string name = line.Substring(index, equalsIndex - index);
						string value = line.Substring(equalsIndex + 1, nextIndex - equalsIndex - 1);
						properties[name] = value;
						index = nextIndex + 1;
					}
					else return;
				}
				else return;
			}
		}
		/// <summary>
		/// Writes the header, the escaped text on its own line and the closing tag. The property
		/// names and layout must match what Parse and ReadProperties read back.
		/// </summary>
		internal void Serialize(TextWriter writer, bool unsetModified) {
			writer.Write("<comment ");
			writer.Write("type=");
			writer.Write(commentType.ToString().ToLower());
			writer.Write(" pos=");
			string posValue = ScriptUtility.SerializeValue(position);
			writer.Write(posValue);
			writer.Write(" col=");
			string bgColValue = ScriptUtility.SerializeValue(bgColor);
			writer.Write(bgColValue);
			writer.Write(" tex=");
			string textColValue = ScriptUtility.SerializeValue(textColor);
			writer.Write(textColValue);
			SerializeProperties(writer);
			writer.WriteLine(">");
			string commentText = text.Replace("<", "&lt;").Replace(">", "&gt;");
			writer.WriteLine(commentText);
			writer.WriteLine("</comment>");
			if (unsetModified) {
				isModified = false;
			}
		}
		public override string ToString() {
			return text;
		}
		protected abstract Rect CalculateBounds(Vector2 position);
		protected abstract void SerializeProperties(TextWriter writer);
	}
	public sealed class ScriptCommentBox : ScriptComment {
		public static readonly Vector2 DefaultSize = new Vector2(200.0f, 100.0f);
		private Vector2 size = Vector2.zero;
		public Vector2 Size {
			get {
				return size;
			}
			set {
				size = value;
				RecalculateBounds();
				SetModified();
			}
		}
		public ScriptCommentBox(ScriptStage stage, string text, Vector2 position, Vector2 size) : base(CommentType.Box, stage, text, position) {
			this.size = size;
			RecalculateBounds();
		}
		/// <summary>
		/// Centres the rectangle on position: position (100, 50) with size (200, 100) gives
		/// top-left (0, 0) and a 200 by 100 rect.
		/// </summary>
		protected override Rect CalculateBounds(Vector2 position) {
			Vector2 topLeft = position - size * 0.5f;
			return new Rect(topLeft.x, topLeft.y, size.x, size.y);
		}
		protected override void SerializeProperties(TextWriter writer) {
			writer.Write(" size=");
			string sizeValue = ScriptUtility.SerializeValue(size);
			writer.Write(sizeValue);
		}
		/// <summary>
		/// Returns null when size is missing or does not parse as a Vector2, which makes the whole
		/// comment parse fail.
		/// </summary>
		internal static ScriptCommentBox Parse(ScriptStage stage, string commentText, Vector2 position, Dictionary<string, string> properties) {
			string value;
			if (properties.TryGetValue("size", out value)) {
				object sizeValue = ScriptUtility.ParseValue(null, stage.Library, "size", value, typeof(Vector2), false, false, null);
				if (sizeValue != null && sizeValue is Vector2) {
					Vector2 size = (Vector2)sizeValue;
					return new ScriptCommentBox(stage, commentText, position, size);
				}
			}
			return null;
		}
	}
}
