using System;

namespace CytaZa
{
	/// <summary>Allows null values for reference objects etc.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class AllowNullAttribute : Attribute
	{
	}

	/// <summary>Only positive values are allowed.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class AllowOnlyPositiveAttribute : Attribute
	{
		/// <summary>The value is 0 or positive.</summary>
		public readonly bool allowZero = true;

		/// <summary>Default constructor.</summary>
		public AllowOnlyPositiveAttribute()
		{
		}

		/// <summary>Constructor for setting <see cref="allowZero"/>.</summary>
		public AllowOnlyPositiveAttribute (bool allowZero)
		{
			this.allowZero = allowZero;
		}
	}

	/// <summary>The variable should only allow names of Actor event nodes.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class ActorEventNameAttribute : Attribute
	{
	}

	/// <summary>The variable should only allow types of components.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class ComponentTypeAttribute : Attribute
	{
	}

	/// <summary>The variable is the name of a game object layer.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class GameObjLayerAttribute : Attribute
	{
	}

	/// <summary>The variable allows only ScriptVariable variables.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class WriteableVarOnlyAttribute : Attribute
	{
	}

	/// <summary>The variable is an enum bit mask.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class EnumMaskAttribute : Attribute
	{
	}

	/// <summary>The variable is a string that only supports certain characters.</summary>
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class StrictStringAttribute : Attribute
	{
		/// <summary>Allow letters from the alphabet.</summary>
		public bool AllowLetters
		{
			get => allowLetters;
			set => allowLetters = value;
		}
		private bool allowLetters = true;

		/// <summary>Allow numbers from 0 to 9.</summary>
		public bool AllowNumbers
		{
			get => allowNumbers;
			set => allowNumbers = value;
		}
		private bool allowNumbers = true;

		/// <summary>Allow special characters.</summary>
		public bool AllowSpecial
		{
			get => allowSpecial;
			set => allowSpecial = value;
		}
		private bool allowSpecial = false;

		/// <summary>Allow the space character.</summary>
		public bool AllowSpace
		{
			get => allowSpace;
			set => allowSpace = value;
		}
		private bool allowSpace = false;

		/// <summary>Allow control characters.</summary>
		public bool AllowControl
		{
			get => allowControl;
			set => allowControl = value;
		}
		private bool allowControl = false;

		/// <summary>Only allow ASCII letters.</summary>
		public bool OnlyAsciiLetters
		{
			get => onlyAsciiLetters;
			set => onlyAsciiLetters = value;
		}
		private bool onlyAsciiLetters = true;

		/// <summary>Extra characters to allow.</summary>
		public string ExtraCharacters
		{
			get => extraCharacters;
			set => extraCharacters = value;
		}
		private string extraCharacters = null;

		/// <summary>Characters to exclude from allowed characters.</summary>
		public string ExcludeCharacters
		{
			get => excludeCharacters;
			set => excludeCharacters = value;
		}
		private string excludeCharacters = null;

		/// <summary>Default constructor.</summary>
		public StrictStringAttribute()
		{
		}

		/// <summary>Constructor that allows additional arguments.</summary>
		public StrictStringAttribute (bool allowLetters, bool allowNumbers, bool allowSpecial, bool allowSpace, bool allowControl)
		{
			// OnlyAsciiLetters, ExtraCharacters and ExcludeCharacters keep their defaults here and
			// can be set as named attribute arguments.
			this.allowLetters = allowLetters;
			this.allowNumbers = allowNumbers;
			this.allowSpecial = allowSpecial;
			this.allowSpace = allowSpace;
			this.allowControl = allowControl;
		}

		/// <summary>Gets all the characters based on criteria stored in this instance.</summary>
		public char[] GetAllowedCharacters()
		{
			// The list is rebuilt on every call, scanning the whole char range up to three times.
			// With every flag off and no extras the result is an empty array.
			System.Collections.Generic.List<char> list = new System.Collections.Generic.List<char>();

			if (allowLetters)
			{
				// OnlyAsciiLetters only has an effect while AllowLetters is true.
				if (onlyAsciiLetters)
				{
					// ASCII letters.
					for (char c = 'A'; c <= 'Z'; ++c)
					{
						list.Add(c);
					}
					for (char c = 'a'; c <= 'z'; ++c)
					{
						list.Add(c);
					}
				}
				else
				{
					// Other letters.
					for (char c = ' '; c < char.MaxValue; ++c)
					{
						if (char.IsLetter(c))
						{
							list.Add(c);
						}
					}
				}
			}

			if (allowNumbers)
			{
				for (char c = '0'; c <= '9'; ++c)
				{
					list.Add(c);
				}
			}

			if (allowSpace)
			{
				// Only the plain space; other space characters count as special.
				list.Add(' ');
			}

			if (allowSpecial)
			{
				// The bound is < char.MaxValue because with <= the char would wrap from U+FFFF
				// back to 0 and the loop would never end, so U+FFFF itself is never added. The
				// letter scan above uses the same bound.
				for (char c = (char) 0; c < char.MaxValue; ++c)
				{
					if (char.IsPunctuation(c) || char.IsSeparator(c) || char.IsSymbol(c) || char.IsWhiteSpace(c))
					{
						// The plain space is handled by allowSpace.
						if (c != ' ')
							list.Add(c);
					}
				}
			}

			// Tab, line feed and similar characters count as both whitespace and control, so with
			// both flags on they appear twice in the result.
			if (allowControl)
			{
				for (char c = (char) 0; c < char.MaxValue; ++c)
				{
					if (char.IsControl(c))
					{
						list.Add(c);
					}
				}
			}

			if (!string.IsNullOrEmpty (extraCharacters))
			{
				for (int c = 0; c < extraCharacters.Length; ++c)
				{
					char ch = extraCharacters[c];
					// Extras are added only when absent, so a character repeated in
					// ExtraCharacters or already allowed is not added again.
					if (!list.Contains (ch))
					{
						list.Add (extraCharacters[c]);
					}
				}
			}

			if (!string.IsNullOrEmpty (excludeCharacters))
			{
				for (int c = 0; c < excludeCharacters.Length; ++c)
				{
					// Remove drops only one match per call, and the list can hold a character
					// twice, so it repeats until none is left. Exclusions run last, so they also
					// override ExtraCharacters.
					while (list.Remove (excludeCharacters[c])) { }
				}
			}

			return list.ToArray();
		}
	}
}
