namespace Lanrovel.SystemManagement.Utilities
{
    using System;
    using System.IO;

    /// <summary>
    /// Path helpers on <see cref="DirectoryInfo"/> used by the package and licence components.
    /// </summary>
    public static class DirectoryInfoExtension
    {
        /// <summary>
        /// Gets the sub directory <paramref name="subDirectory"/> of <paramref name="directory"/> (not created).
        /// </summary>
        /// <param name="directory">The parent directory.</param>
        /// <param name="subDirectory">The relative path of the sub directory.</param>
        /// <returns>The combined directory.</returns>
        public static DirectoryInfo Combine(this DirectoryInfo directory, string subDirectory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }

            return new DirectoryInfo(Path.Combine(directory.FullName, subDirectory ?? string.Empty));
        }

        /// <summary>
        /// Gets the file <paramref name="fileName"/> in <paramref name="directory"/>.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="fileName">The file name.</param>
        /// <returns>The file.</returns>
        public static FileInfo AddFileName(this DirectoryInfo directory, string fileName)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }

            return new FileInfo(Path.Combine(directory.FullName, fileName));
        }
    }
}
