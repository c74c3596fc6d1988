/*
 * Exposes the package version both as a string and as a parsed System.Version.
 */
using System;

namespace CytaZa
{
	public static class CytaZaVersion
	{
		public const string VersionString = "0.19.1";
		public const string VersionExtra = "DEV";

		public readonly static Version Version = new Version(VersionString);
		internal const string DllVersionString = "0.0.0";
	}
}
