using System;

namespace Audio
{
    public static class AudioVersion
    {
        // -- Do not change --
        /// <summary>
        /// Version of the dll.
        /// </summary>
        public const string VersionString = "0.5.4";

        /// <summary>
        /// Version of the dll saved in the binary itself.
        /// </summary>
        public const string DLLVersionString = "0.0.0";

        /// <summary>
        /// Version as a Version object.
        /// </summary>
        public static readonly Version Version = new Version(VersionString);
    }
}
