/*
 * Library version string, parsed into System.Version when the type initializes.
 */
using System;

namespace Nfc
{
    public static class NfcVersion
    {
        public const string VersionString = "0.7.0";
        public const string DllVersionString = "0.0.0";

        public static readonly System.Version Version = new System.Version(VersionString);
    }
}
