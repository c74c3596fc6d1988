using System;
using UnityEngine;
using Localization.Internal;
namespace Localization{
	public class Localization{
		/// <summary>
		/// Has any localization successfully completed setting?
		/// Checked by localized widgets to determine when to set loaded text.
		/// </summary>
		private static bool localizationInitialized=false;
		public static bool LocalizationInitialized{
			get{
				return(localizationInitialized);
			}
			internal set{
				localizationInitialized=value;
			}
		}
		public static DateTime LastLocalizationChange{
			get;
			internal set;
		}
		private static LocalizationCallback languageLoadedInvoker=null;
		public static event LocalizationCallback LanguageLoaded{
			add{languageLoadedInvoker+=value;}
			remove{languageLoadedInvoker-=value;}
		}
		private static string MissingLocalizationFormat="{{{0}}}";
		private static LocalizationDatabase localizationDatabase=null;
		/// <summary>
		/// The current language code, like "en" or "fr"
		/// </summary>
		public static string CurrentLanguageCode{
			get{
				if(localizationDatabase==null)
					return(null);
				return(localizationDatabase.LanguageCode);
			}
		}
		/// <summary>
		/// The current language name, like "English" or "Nihongo"
		/// </summary>
		public static string CurrentLanguageName{
			get{
				if(localizationDatabase==null)
					return(null);
				return(localizationDatabase.LanguageName);
			}
		}
		static Localization(){
			LanguageLoader.SetLanguage(LanguageLoader.GetDefaultLanguage());
		}
		/// <summary>
		/// Assigns localization Database.
		/// </summary>
		/// <param name='database'>
		/// Database, null when no language could be loaded
		/// </param>
		internal static void SetDB(LocalizationDatabase database){
			localizationDatabase=database;
			if(localizationDatabase!=null)
				LocalizationInitialized=true;
			LastLocalizationChange=DateTime.Now;
			LocalizationCallback invoker=languageLoadedInvoker;
			if(invoker!=null){
				try{
					invoker();
				}
				catch(Exception e){
					Debug.LogException(e);
				}
			}
		}
		/// <summary>
		/// Localize a stringID
		/// </summary>
		/// <returns>
		/// The localizedstring or the ID surrounded by curly braces
		/// </returns>
		/// <param name='stringID'>
		/// String identifier.
		/// </param>
		public static string LT(string stringID){
			return(LT(stringID,false));
		}
		public static string LT(string stringID,bool isMultiLine){
			if(localizationDatabase!=null){
				string localized="";
				if(localizationDatabase.GetLocalized(stringID,out localized)&&(localized.Length>0)){
					if(isMultiLine)
						return(localized.Replace("\\n","\n").Replace("\\t","\t"));
					else
						return(localized);
				}
			}
			return(string.Format(MissingLocalizationFormat,stringID));
		}
		public static string LT(string stringID,bool isMultiLine,params object[] args){
			if(localizationDatabase!=null){
				string localized="";
				if(localizationDatabase.GetLocalized(stringID,out localized)&&(localized.Length>0)){
					if(isMultiLine)
						return(string.Format(localized.Replace("\\n","\n").Replace("\\t","\t"),args));
					else
						return(string.Format(localized,args));
				}
			}
			return(string.Format(MissingLocalizationFormat,stringID));
		}
		public static bool IsRTL(){
			if(localizationDatabase!=null)
				return(localizationDatabase.RightToLeft);
			else
				return(false);
		}
		public static bool IsArabicNumbers(){
			if(localizationDatabase!=null)
				return(localizationDatabase.ArabicNumbers);
			else
				return(false);
		}
		/// <summary>
		/// Run text through simple RTL correction routine
		/// </summary>
		/// <param name="input">
		/// Input text
		/// </param>
		public static string ConvertToRTL(string input){
			return(TextTransformer2.ReconstructText(
				TextTransformer2.FlipNodes(
				TextTransformer2.ParseText(input))));
		}
		public static string ConvertArabic(string input){
			return(ArabicTextSupport.ConvertNumbers(ArabicTextSupport.ContextualizeCharacters(input),false,Localization.IsArabicNumbers()));
		}
	}
}
