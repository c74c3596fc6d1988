/*
 * Holds one language's localized strings by ID, along with that language's code, display name,
 * right-to-left flag and numeral setting. LoadLocalizationDefinition fills it from text with one
 * entry per line in the form id|value. The first line holds code|name and may add right-to-left
 * and Arabic-number flags. That first line is also stored as an entry mapping the code to the
 * name, which is how ToString and DebugLogContent turn the code into a readable name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Localization.Internal
{
	internal class LocalizationDatabase
	{
		private string languageID;
		private string languageName;
		private bool rightToLeft;
		private bool arabicNumbers;

		/// <summary>
		/// The delimiters are public static fields, so changing them changes parsing for every
		/// database.
		/// </summary>
		public static char StringDelimiter = '\n';
		public static char LocalizationDelimiter = '|';

		public string[] LocalizedValues
		{
			get
			{
				// Returns a new array on each read, so changes to it leave the dictionary as it
				// is.
				string[] localizedStringsArray = new string[localizedStrings.Values.Count];
				localizedStrings.Values.CopyTo(localizedStringsArray, 0);
				return localizedStringsArray;
			}
		}

		public string LanguageCode
		{
			get
			{
				return languageID;
			}
			internal set
			{
				languageID = value;
			}
		}
		public string LanguageName
		{
			get
			{
				return languageName;
			}
			internal set
			{
				languageName = value;
			}
		}

		public bool RightToLeft
		{
			get
			{
				return rightToLeft;
			}
			internal set
			{
				rightToLeft = value;
			}
		}

		public bool ArabicNumbers
		{
			get
			{
				return arabicNumbers;
			}
			internal set
			{
				arabicNumbers = value;
			}
		}

		private Dictionary<string, string> localizedStrings = new Dictionary<string, string>();

		public void ReplaceId(string oldId, string newId)
		{
			// Nothing changes when the IDs are equal, when oldId is absent or when newId already
			// exists, so an existing entry is never overwritten.
			if (oldId == newId)
			{
				return;
			}
			if (localizedStrings.ContainsKey(oldId) && !localizedStrings.ContainsKey(newId))
			{
				localizedStrings.Add(newId, localizedStrings[oldId]);
				localizedStrings.Remove(oldId);
			}
		}

		public bool GetLocalized(string id, out string result)
		{
			// Null is handled here because Dictionary.TryGetValue throws on a null key.
			if (id == null)
			{
				result = "";
				return false;
			}
			return localizedStrings.TryGetValue(id, out result);
		}

		public void SetLocalized(string id, string localized)
		{
			if (localizedStrings.ContainsKey(id))
			{
				localizedStrings[id] = localized;
			}
			else
			{
				localizedStrings.Add(id, localized);
			}
		}

		/// <summary>
		/// Loads the localization database parameters from the specified definition text.
		/// </summary>
		/// <param name="definition">Localization definition text.</param>
		public void LoadLocalizationDefinition(string definition)
		{
			string[] localizationDefinitions = definition.Split(StringDelimiter);
			for (int i = 0; i < localizationDefinitions.Length; ++i)
			{
				// Lines with fewer than two fields, such as blank lines, are skipped, and fields
				// past the second are ignored except on the first line.
				string[] keyValuePair = localizationDefinitions[i].Split(LocalizationDelimiter);
				if (keyValuePair.Length > 1)
				{
					// First row contains language information
					if (i == 0)
					{
						// For example "fi|Suomi|false" sets code fi, name Suomi and left-to-right,
						// and then stores fi mapping to Suomi as an entry.
						LanguageCode = keyValuePair[0];
						LanguageName = keyValuePair[1];
						if (keyValuePair.Length > 2)
						{
							// bool.Parse throws unless the field reads true or false, ignoring
							// case.
							rightToLeft = bool.Parse(keyValuePair[2]);
						}
						if (keyValuePair.Length > 3)
						{
							arabicNumbers = bool.Parse(keyValuePair[3]);
						}
					}
					// The first occurrence of an ID wins; values are trimmed but keys are not.
					if (!localizedStrings.ContainsKey(keyValuePair[0]))
					{
						localizedStrings.Add(keyValuePair[0], keyValuePair[1].Trim());
					}
					else
					{
						Debug.LogWarning(string.Format("[{0}]: Duplicate localization entry: '{1}' ... Ignoring.", languageID, keyValuePair[0]));
					}
				}
			}
		}

		public void DebugLogContent()
		{
			string result = "";
			string language = LanguageCode;
			if (GetLocalized(languageID, out result))
			{
				language = result;
			}
			Debug.Log(string.Format("{0} contains {1} localized strings.", language, localizedStrings.Values.Count));
			foreach (KeyValuePair<string, string> kvp in localizedStrings)
			{
				Debug.Log(string.Format("{0}::{1}", kvp.Key, kvp.Value));
			}
		}

		public override string ToString()
		{
			string language = "unknown language";
			// Falls back to the raw code when no entry maps the code to a name.
			if (!GetLocalized(LanguageCode, out language))
			{
				language = LanguageCode;
			}
			return language;
		}
	}
}
