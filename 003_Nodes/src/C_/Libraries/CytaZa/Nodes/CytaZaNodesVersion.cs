/*
 * Publishes the library version as a string constant and as a parsed Version.
 */
using System;

namespace CytaZa {
	public static class CytaZaNodesVersion {
		public const string VersionString = "0.13.3";
		public static readonly Version Version = new Version(VersionString);
	}
}
