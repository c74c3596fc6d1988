using System;
using System.IO;

namespace ResourceManager
{
    /// <summary>
    /// Facts about this build of the game.
    /// </summary>
    internal static class ResourceBuildInfo
    {
        /// <summary>
        /// Gets the time (UTC) this build was made: when the game's code was built.
        /// </summary>
        internal static DateTime BuildDate
        {
            get { return File.GetLastWriteTimeUtc(typeof(ResourceBuildInfo).Assembly.Location); }
        }
    }
}
