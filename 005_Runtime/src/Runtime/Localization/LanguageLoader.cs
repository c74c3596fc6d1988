using System;
using System.Text;
using UnityEngine;
using Localization.Internal;
namespace Localization{
	public static class LanguageLoader{
		private const string LanguagePrefKey="SetLang";
		public const string DefaultLanguageCode="en";
		public static string CurrentLanguage{
			get{
				return(currentLanguageCode);
			}
		}
		/// <summary>
		/// Attempt to set localization to a language
		/// </summary>
		/// <param name='languageCode'>
		/// Language code. Null or empty reverts to default.
		/// </param>
		public static bool SetLanguage(string languageCode){
			if(languageCode==null||languageCode.Length==0)
				languageCode=DefaultLanguageCode;
			languageCode=languageCode.ToLower();
			//Load the language
			TextAsset textAsset=Resources.Load("Localization/localization-"+languageCode) as TextAsset;
			if(textAsset!=null){
				LocalizationDatabase loadedDB=new LocalizationDatabase();
				loadedDB.LoadLocalizationDefinition(textAsset.text);
				currentLanguageCode=languageCode;
				Localization.SetDB(loadedDB);
				Resources.UnloadAsset(textAsset);
				PlayerPrefs.SetString(LanguagePrefKey,languageCode);
				PlayerPrefs.Save();
				return(true);
			}
			else{
				Localization.SetDB(null);
				Debug.LogWarning("Unable to set localization to language code ["+languageCode+"]: localization file not found!");
				return(false);
			}
		}
		private static string currentLanguageCode=DefaultLanguageCode;
		/// <summary>
		/// Get the default language
		/// </summary>
		/// <returns>
		/// The default language, checks Player Prefs first then System Language
		/// </returns>
		public static string GetDefaultLanguage(){
			if(PlayerPrefs.HasKey(LanguagePrefKey))
				return(PlayerPrefs.GetString(LanguagePrefKey).ToLower());
			else{
				string code=Location.GetLanguageCode(Application.systemLanguage);
				if(code==null)
					code=DefaultLanguageCode;
				return(code);
			}
		}
	}
}
