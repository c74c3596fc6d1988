using System;
namespace Localization{
	public class LocalizedText{
		public string SourceText{
			get;
			set;
		}
		private DateTime lastTextUpdate=DateTime.MinValue;
		private string localizedCache="";
		public string Text{
			get{
				string ret=localizedCache;
				if(DateTime.Compare(Localization.LastLocalizationChange,lastTextUpdate)>0){
					ret=localizedCache=Localization.LT(SourceText);
					if(Localization.LocalizationInitialized)
						lastTextUpdate=DateTime.Now;
				}
				return(ret);
			}
		}
		public LocalizedText(string sourceText){
			SourceText=sourceText;
			localizedCache=Localization.LT(SourceText);
			lastTextUpdate=DateTime.Now;
		}
		/// <summary>
		/// Forces the cached text to refetch from Localization system, generally not necessary because .Text will check update status
		/// and refetch if there's been a change in localization since this text was last fetched
		/// </summary>
		public void ForceRefetchCache(){
			localizedCache=Localization.LT(SourceText);
			lastTextUpdate=DateTime.Now;
		}
	}
}
