/*
 * Implements string utility nodes. Each node reads its input ports, guards against null or empty
 * strings and out-of-range indices, writes one output port and then calls SetAsDone. Invalid input
 * yields a neutral result (-1, an empty string, a one-element array or null) and never reaches the
 * .NET call that would throw on it. The null-or-empty check is a branch node and continues through
 * ExecuteOnTrue or ExecuteOnFalse; it produces no output value. The split nodes return null for
 * null or empty input, while the substring, trim, case and replace nodes return an empty string in
 * that case.
 */
using System;

namespace CytaZa
{
	[ScriptNode("Actions/Generic/String/String IndexOf #2", "Returns the index of a given string within of another string.")]
	sealed class StringIndexOf2ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The full string.")]
		private InputPort<string> str = new InputPort<string>();

		[ScriptPort("searchString", "The string to find within the full string.")]
		private InputPort<string> searchString = new InputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The index to start searching from.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		/// <summary>
		/// With the default count of 10, only the first ten characters from startIndex are searched
		/// unless the count is raised.
		/// </summary>
		[AllowOnlyPositive(allowZero: false)]
		[ScriptPort("count", "The count of the area to search in.")]
		private InputPort<int> count = new InputPort<int>(10);

		[ScriptPort("index", "The resulting index. Returns -1 if not found.")]
		private OutputPort<int> index = new OutputPort<int>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			string searchString = this.searchString.GetValue();
			// A null or empty string or search string gives -1 without searching.
			if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(searchString))
			{
				int startIndex = this.startIndex.GetValue();
				int count = this.count.GetValue();
				// A start past str.Length - searchString.Length leaves no room for a full match;
				// for example, "hello" with "lo" allows starts from 0 to 3.
				if (startIndex >= 0 && startIndex <= str.Length - searchString.Length)
				{
					// Clamps the search window to the end of the string so IndexOf does not throw;
					// for example, "hello", start 3 and count 10 become count 2, giving 3.
					if (startIndex + count > str.Length)
					{
						count = str.Length - startIndex;
					}
					// The index returned is relative to the whole string, not to startIndex.
					index.Value = str.IndexOf(searchString, startIndex, count);
				}
				else
				{
					index.Value = -1;
				}
			}
			else
			{
				index.Value = -1;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Is Null Or Empty", "Returns if the string is null or empty.")]
	sealed class StringIsNullOrEmptyScriptAction : BranchScriptAction
	{
		[ScriptPort("string", "The string.")]
		private InputPort<string> str = new InputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			// Null and "" both take the true branch; a string of only spaces takes the false
			// branch.
			if (string.IsNullOrEmpty(str.GetValue()))
			{
				ExecuteOnTrue();
			}
			else
			{
				ExecuteOnFalse();
			}
		}
	}

	[ScriptNode("Actions/Generic/String/String Join #1", "Joins an array of strings together using a separator string inbetween each string.")]
	sealed class StringJoin1ScriptAction : ScriptAction
	{
		[AllowNull()]
		[ScriptPort("separator", "The separator string.")]
		private InputPort<string> separator = new InputPort<string>();

		[ScriptPort("strings", "The strings to join together.")]
		private ArrayInputPort<string> strings = new ArrayInputPort<string>();

		[ScriptPort("result", "The resulting string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string separator = this.separator.GetValue();
			string[] strings = this.strings.GetValue();
			// A null or empty array gives an empty string; a null separator is treated as empty,
			// so null with {"a","b"} gives "ab".
			if (strings != null && strings.Length > 0)
			{
				if (separator == null)
				{
					separator = string.Empty;
				}
				// Null elements inside the array are joined as empty text.
				result.Value = string.Join(separator, strings);
			}
			else
			{
				result.Value = string.Empty;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Join #2", "Joins an array of strings together using a separator string inbetween each string.")]
	sealed class StringJoin2ScriptAction : ScriptAction
	{
		[AllowNull()]
		[ScriptPort("separator", "The separator string.")]
		private InputPort<string> separator = new InputPort<string>();

		[ScriptPort("strings", "The strings to join together.")]
		private ArrayInputPort<string> strings = new ArrayInputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The start index within the array to start joining.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		[AllowOnlyPositive(allowZero: false)]
		[ScriptPort("count", "The count of strings in the array to join.")]
		private InputPort<int> count = new InputPort<int>(1);

		[ScriptPort("result", "The resulting string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string separator = this.separator.GetValue();
			string[] strings = this.strings.GetValue();
			int startIndex = this.startIndex.GetValue();
			// startIndex must name an existing element, so an empty array or any start from
			// strings.Length upward yields an empty string.
			if (strings != null && strings.Length > 0 &&
				startIndex >= 0 && startIndex < strings.Length)
			{
				int count = this.count.GetValue();
				// Clamps count to the elements remaining; for example, length 3, start 2 and count
				// 5 become count 1, so only strings[2] is returned.
				if (startIndex + count > strings.Length)
				{
					count = strings.Length - startIndex;
				}
				if (separator == null)
				{
					separator = string.Empty;
				}
				result.Value = string.Join(separator, strings, startIndex, count);
			}
			else
			{
				result.Value = string.Empty;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String LastIndexOf #1", "Returns the index of a given string within of another string, searching from the end.")]
	sealed class StringLastIndexOf1ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The full string.")]
		private InputPort<string> str = new InputPort<string>();

		[ScriptPort("searchString", "The string to find within the full string.")]
		private InputPort<string> searchString = new InputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The index to start searching from.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		[ScriptPort("index", "The resulting index. Returns -1 if not found.")]
		private OutputPort<int> index = new OutputPort<int>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			string searchString = this.searchString.GetValue();
			if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(searchString))
			{
				int startIndex = this.startIndex.GetValue();
				// The start must lie inside the string, otherwise -1.
				if (startIndex >= 0 && startIndex < str.Length)
				{
					// The search runs backward from startIndex, and a match must end at or before
					// it: in "abcabc", "bc" from 5 gives 4, but from 4 gives 1. With the default
					// start of 0 only a one-character match at index 0 can be found.
					index.Value = str.LastIndexOf(searchString, startIndex);
				}
				else
				{
					index.Value = -1;
				}
			}
			else
			{
				index.Value = -1;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String LastIndexOf #2", "Returns the index of a given string within of another string, searching from the end.")]
	sealed class StringLastIndexOf2ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The full string.")]
		private InputPort<string> str = new InputPort<string>();

		[ScriptPort("searchString", "The string to find within the full string.")]
		private InputPort<string> searchString = new InputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The index to start searching from.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		[AllowOnlyPositive(allowZero: false)]
		[ScriptPort("count", "The count of the area to search in.")]
		private InputPort<int> count = new InputPort<int>(10);

		[ScriptPort("index", "The resulting index. Returns -1 if not found.")]
		private OutputPort<int> index = new OutputPort<int>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			string searchString = this.searchString.GetValue();
			if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(searchString))
			{
				int startIndex = this.startIndex.GetValue();
				int count = this.count.GetValue();
				if (startIndex >= 0 && startIndex < str.Length)
				{
					// The backward window covers startIndex-count+1 through startIndex, so count
					// cannot exceed startIndex+1; for example, start 3 and count 10 become 4,
					// covering indices 0 to 3.
					if (count > startIndex + 1)
					{
						count = startIndex + 1;
					}
					index.Value = str.LastIndexOf(searchString, startIndex, count);
				}
				else
				{
					index.Value = -1;
				}
			}
			else
			{
				index.Value = -1;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Length", "Returns the length of a string.")]
	sealed class StringLengthScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("length", "The length of the string.")]
		private OutputPort<int> length = new OutputPort<int>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			// Null and "" both give length 0.
			if (!string.IsNullOrEmpty(input))
			{
				length.Value = input.Length;
			}
			else
			{
				length.Value = 0;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Replace", "Replaces a substring within a string with another string.")]
	sealed class StringReplaceScriptAction : ScriptAction
	{
		[ScriptPort("string", "The original string to replace in.")]
		private InputPort<string> str = new InputPort<string>();

		[ScriptPort("findString", "The string to find and replace.")]
		private InputPort<string> findStr = new InputPort<string>();

		[AllowNull()]
		[ScriptPort("replaceStr", "The string to replace with.")]
		private InputPort<string> replaceStr = new InputPort<string>();

		[ScriptPort("result", "The resulting string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			string findStr = this.findStr.GetValue();
			// Replace needs a non-empty find string, so a null or empty find string, or an empty
			// source, returns the source unchanged, with null turned into "".
			if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(findStr))
			{
				// A null replacement deletes each occurrence; for example, "a-b-c" with "-" gives
				// "abc".
				string replaceStr = this.replaceStr.GetValue() ?? string.Empty;
				result.Value = str.Replace(findStr, replaceStr);
			}
			else
			{
				result.Value = str ?? string.Empty;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Split #1", "Splits up a string.")]
	sealed class StringSplit1ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("separators", "The separators.")]
		private ArrayInputPort<char> separators = new ArrayInputPort<char>();

		[AllowOnlyPositive()]
		[ScriptPort("count", "The maximum count of substrings to return. 0 equals no limit.")]
		private InputPort<int> count = new InputPort<int>(0);

		[ScriptPort("options", "The string split options.")]
		private InputPort<System.StringSplitOptions> options = new InputPort<System.StringSplitOptions>(System.StringSplitOptions.None);

		[ScriptPort("result", "The split up results.")]
		private OutputPort<string[]> result = new OutputPort<string[]>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			// Null or empty input yields a null array, not an empty array.
			if (!string.IsNullOrEmpty(input))
			{
				char[] separators = this.separators.GetValue();
				// Without separators the whole input becomes the single element. Passing an empty
				// separator array to Split would instead split on white space.
				if (separators != null && separators.Length > 0)
				{
					int count = this.count.GetValue();
					System.StringSplitOptions options = this.options.GetValue();
					// A count of 0 means no limit. Otherwise at most count pieces are returned,
					// and the last holds the rest; for example, "a,b,c" with count 2 gives
					// {"a","b,c"}.
					if (count == 0)
					{
						// Options such as RemoveEmptyEntries drop the empty pieces produced by
						// adjacent separators.
						result.Value = input.Split(separators, options);
					}
					else
					{
						result.Value = input.Split(separators, count, options);
					}
				}
				else
				{
					result.Value = new string[] { input };
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Split #2", "Splits up a string.")]
	sealed class StringSplit2ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("separators", "The separators.")]
		private ArrayInputPort<string> separators = new ArrayInputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("count", "The maximum count of substrings to return. 0 equals no limit.")]
		private InputPort<int> count = new InputPort<int>(0);

		[ScriptPort("options", "The string split options.")]
		private InputPort<System.StringSplitOptions> options = new InputPort<System.StringSplitOptions>(System.StringSplitOptions.None);

		[ScriptPort("result", "The split up results.")]
		private OutputPort<string[]> result = new OutputPort<string[]>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			if (!string.IsNullOrEmpty(input))
			{
				string[] separators = this.separators.GetValue();
				// Same rules as the char-array version, but each separator may be several
				// characters long, and a null or empty list returns the input as one element.
				if (separators != null && separators.Length > 0)
				{
					int count = this.count.GetValue();
					System.StringSplitOptions options = this.options.GetValue();
					if (count == 0)
					{
						result.Value = input.Split(separators, options);
					}
					else
					{
						result.Value = input.Split(separators, count, options);
					}
				}
				else
				{
					result.Value = new string[] { input };
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Split #3", "Splits up a string.")]
	sealed class StringSplit3ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("separator", "The separator.")]
		private InputPort<char> separator = new InputPort<char>(' ');

		[AllowOnlyPositive()]
		[ScriptPort("count", "The maximum count of substrings to return. 0 equals no limit.")]
		private InputPort<int> count = new InputPort<int>(0);

		[ScriptPort("options", "The string split options.")]
		private InputPort<System.StringSplitOptions> options = new InputPort<System.StringSplitOptions>(System.StringSplitOptions.None);

		[ScriptPort("result", "The split up results.")]
		private OutputPort<string[]> result = new OutputPort<string[]>();

		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			if (!string.IsNullOrEmpty(input))
			{
				// A char always holds a value, so there is no missing-separator case; the default
				// is a single space.
				char separator = this.separator.GetValue();
				int count = this.count.GetValue();
				System.StringSplitOptions options = this.options.GetValue();
				if (count == 0)
				{
					result.Value = input.Split(new char[] { separator }, options);
				}
				else
				{
					// With a limit, the final piece keeps any further separators unsplit.
					result.Value = input.Split(new char[] { separator }, count, options);
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Split #4", "Splits up a string.")]
	sealed class StringSplit4ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("separator", "The separator.")]
		private InputPort<string> separator = new InputPort<string>(" ");

		[AllowOnlyPositive()]
		[ScriptPort("count", "The maximum count of substrings to return. 0 equals no limit.")]
		private InputPort<int> count = new InputPort<int>(0);

		[ScriptPort("options", "The string split options.")]
		private InputPort<System.StringSplitOptions> options = new InputPort<System.StringSplitOptions>(System.StringSplitOptions.None);

		[ScriptPort("result", "The split up results.")]
		private OutputPort<string[]> result = new OutputPort<string[]>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			if (!string.IsNullOrEmpty(input))
			{
				string separator = this.separator.GetValue();
				// A null or empty separator string returns the whole input as one element, since
				// there is nothing to split on.
				if (!string.IsNullOrEmpty(separator))
				{
					int count = this.count.GetValue();
					System.StringSplitOptions options = this.options.GetValue();
					if (count == 0)
					{
						// The single separator is wrapped in an array because Split's string
						// overloads take an array of separators.
						result.Value = input.Split(new string[] { separator }, options);
					}
					else
					{
						result.Value = input.Split(new string[] { separator }, count, options);
					}
				}
				else
				{
					result.Value = new string[] { input };
				}
			}
			else
			{
				result.Value = null;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Substring #1", "Returns a substring of a string.")]
	sealed class StringSubstring1ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The full string.")]
		private InputPort<string> str = new InputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The start index.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		[ScriptPort("result", "The substring result.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			if (!string.IsNullOrEmpty(str))
			{
				int startIndex = this.startIndex.GetValue();
				// The start must lie inside the string; otherwise the result is an empty string
				// rather than an exception.
				if (startIndex >= 0 && startIndex < str.Length)
				{
					// Returns everything from startIndex to the end; for example, "hello" from 2
					// gives "llo".
					result.Value = str.Substring(startIndex);
				}
				else
				{
					result.Value = string.Empty;
				}
			}
			else
			{
				result.Value = string.Empty;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Substring #2", "Returns a substring of a string.")]
	sealed class StringSubstring2ScriptAction : ScriptAction
	{
		[ScriptPort("string", "The full string.")]
		private InputPort<string> str = new InputPort<string>();

		[AllowOnlyPositive()]
		[ScriptPort("startIndex", "The start index.")]
		private InputPort<int> startIndex = new InputPort<int>(0);

		[AllowOnlyPositive(allowZero: false)]
		[ScriptPort("length", "The length of the substring.")]
		private InputPort<int> length = new InputPort<int>(1);

		[ScriptPort("result", "The substring result.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string str = this.str.GetValue();
			if (!string.IsNullOrEmpty(str))
			{
				int startIndex = this.startIndex.GetValue();
				int length = this.length.GetValue();
				// A start outside the string gives an empty string.
				if (startIndex >= 0 && startIndex < str.Length)
				{
					// Clamps the length to the characters remaining; for example, "hello", start 3
					// and length 5 become length 2, giving "lo".
					if (startIndex + length > str.Length)
					{
						length = str.Length - startIndex;
					}
					result.Value = str.Substring(startIndex, length);
				}
				else
				{
					result.Value = string.Empty;
				}
			}
			else
			{
				result.Value = string.Empty;
			}
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String ToLower", "Converts the entire string to lower case.")]
	sealed class StringToLowerScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("result", "The resulting string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			// The parameterless ToLower follows the current culture's casing rules; null becomes
			// "".
			this.result.Value = input != null ? input.ToLower() : string.Empty;
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String ToUpper", "Converts the entire string to upper case.")]
	sealed class StringToUpperScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("result", "The resulting string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			// The parameterless ToUpper follows the current culture's casing rules; null becomes
			// "".
			this.result.Value = input != null ? input.ToUpper() : string.Empty;
			SetAsDone();
		}
	}

	[ScriptNode("Actions/Generic/String/String Trim", "Removes all leading and trailing white-space characters from the string.")]
	sealed class StringTrimScriptAction : ScriptAction
	{
		[ScriptPort("string", "The input string.")]
		private InputPort<string> input = new InputPort<string>();

		[ScriptPort("result", "The result string.")]
		private OutputPort<string> result = new OutputPort<string>();

		/// <inheritdoc/>
		protected override void OnExecuted()
		{
			string input = this.input.GetValue();
			// Null or empty input gives ""; input of only white space trims to "" as well.
			if (!string.IsNullOrEmpty(input))
			{
				result.Value = input.Trim();
			}
			else
			{
				result.Value = string.Empty;
			}
			SetAsDone();
		}
	}
}
