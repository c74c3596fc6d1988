/*
 * Holds the library's version strings and a parsed System.Version of VersionString.
 */
using System;
namespace Localization{
	public static class LocalizationVersion{
		public const string VersionString="0.4.1";
		public const string DLLVersionString="0.0.0";
		public readonly static Version Version=new Version(VersionString);
	}
}
