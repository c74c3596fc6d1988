using System;
using System.IO;
using System.IO.Compression;

namespace CalmAndroid
{
    /// <summary>
    /// Reads the files packed into the application's package on Android, where the streaming assets are not files of
    /// their own: their paths have the form <c>jar:file:///path/to/app.apk!/assets/file</c>, and the package is a zip archive.
    /// </summary>
    public static class AndroidAssets
    {
        private const string JarPrefix = "jar:";
        private const string EntrySeparator = "!/";

        /// <summary>
        /// Determines whether the package holds a file at the given path.
        /// </summary>
        /// <param name="path">The <c>jar:</c> path of the file.</param>
        public static bool FileExists(string path)
        {
            string packagePath;
            string entryName;
            if (!SplitPath(path, out packagePath, out entryName) || !File.Exists(packagePath))
            {
                return false;
            }

            using (ZipArchive package = ZipFile.OpenRead(packagePath))
            {
                return package.GetEntry(entryName) != null;
            }
        }

        /// <summary>
        /// Copies a file out of the package to a file of the file system, replacing it if it exists.
        /// </summary>
        /// <param name="path">The <c>jar:</c> path of the file.</param>
        /// <param name="destinationPath">The path of the file to write.</param>
        /// <exception cref="FileNotFoundException">The package does not hold the file.</exception>
        public static void FileExtract(string path, string destinationPath)
        {
            string packagePath;
            string entryName;
            if (!SplitPath(path, out packagePath, out entryName))
            {
                throw new FileNotFoundException("Not a path inside the application package.", path);
            }

            using (ZipArchive package = ZipFile.OpenRead(packagePath))
            {
                ZipArchiveEntry entry = package.GetEntry(entryName);
                if (entry == null)
                {
                    throw new FileNotFoundException("The application package does not hold the file.", path);
                }

                entry.ExtractToFile(destinationPath, true);
            }
        }

        private static bool SplitPath(string path, out string packagePath, out string entryName)
        {
            packagePath = null;
            entryName = null;
            if (path == null || !path.StartsWith(JarPrefix, StringComparison.Ordinal))
            {
                return false;
            }

            int separator = path.IndexOf(EntrySeparator, StringComparison.Ordinal);
            if (separator < 0)
            {
                return false;
            }

            packagePath = new Uri(path.Substring(JarPrefix.Length, separator - JarPrefix.Length)).LocalPath;
            entryName = path.Substring(separator + EntrySeparator.Length);
            return true;
        }
    }
}
