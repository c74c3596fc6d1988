/*
 * Reads and rewrites the guid attribute on the first line of script and library text files, and
 * compares file paths. GetGuidFromFile takes the text between "guid=" and the last ">" of the
 * first line. It returns Guid.Empty for a null asset, a missing marker or a parse failure; a parse
 * failure is also logged. ReplaceGUIDInFile rewrites the first line only when it starts with a
 * script or library tag.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace CytaZa
{
	internal static class ScriptFileUtility
	{
		internal static Guid GetGuidFromFile(TextAsset textAsset)
		{
			if (textAsset != null)
			{
				string str = textAsset.text;
				using (var reader = new StringReader(str))
				{
					return GetGuidFromFile(reader);
				}
			}
			else
			{
				return Guid.Empty;
			}
		}
		internal static Guid GetGuidFromFile(TextReader reader)
		{
			try
			{
				string line = reader.ReadLine();
				if (line != null)
				{
					int index = line.IndexOf("guid=");
					if (index != -1)
					{
						index = index + 5;
						// For "<script guid=X>" the guid text is X, between the marker and the
						// final ">".
						int end = line.LastIndexOf(">");
						if (end > index)
						{
							string guidStr = line.Substring(index, end - index);
							return new Guid(guidStr);
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return Guid.Empty;
		}

		internal static void ReplaceGUIDInFile(string filePath, Guid guid)
		{
			var lines = File.ReadAllLines(filePath, Encoding.UTF8);
			if (lines == null)
				return;
			if (lines.Length == 0)
				return;

			var firstLine = lines[0];
			if (firstLine.StartsWith("<script"))
			{
				lines[0] = string.Format("<script guid={0}>", guid.ToString());
			}
			else if (firstLine.StartsWith("<library"))
			{
				lines[0] = string.Format("<library guid={0}>", guid.ToString());
			}
			else
			{
				// Not a valid script/library file.
				return;
			}

			File.WriteAllLines(filePath, lines, Encoding.UTF8);
		}

		public static bool IsPathsEqual(string pathA, string pathB)
		{
			// Replacing separators keeps lengths unchanged, so "Dir\File" equals "dir/file", while
			// paths of different lengths are unequal at once.
			if (pathA.Length == pathB.Length)
			{
				pathA = pathA.Replace('\\', '/');
				pathB = pathB.Replace('\\', '/');
				return string.Equals(pathA, pathB, StringComparison.OrdinalIgnoreCase);
			}
			else
				return false;
		}
	}
}
