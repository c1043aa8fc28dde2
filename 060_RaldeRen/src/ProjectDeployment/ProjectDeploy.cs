using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.ProjectDeployment
{
    /// <summary> 
    /// An entry in the metadata of a project deployment.
    /// </summary>
    public class MetadataEntry
    {
        /// <summary>
        /// The full absolute path on the local file system.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// A relative path from the deployment base directory.
        /// </summary>
        public string RelativeFilePath { get; set; }

        /// <summary>
        /// The last write time of 'FilePath'.
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// The file attributes of 'FilePath'.
        /// </summary>
        public FileAttributes Attributes { get; set; }
    }

    /// <summary> 
    /// The metadata describing the entries of a project deployment.
    /// </summary>
    public class Metadata
    {
        /// <summary>
        /// The snapshot file itself. It is skipped at every depth, so a snapshot never lists
        /// itself.
        /// </summary>
        public static readonly string FileName = ".metadata";

        /// <summary> 
        /// The entries of the current metadata.
        /// </summary>
        public List<MetadataEntry> Entries { get; } = new List<MetadataEntry>();

        /// <summary>
        /// Create a project deployment metadata from a take a filling in all file paths from a directory.
        /// </summary>
        /// <param name="directoryPath">The root directory containing the project files that get deployed.</param>
        /// <param name="blacklist">A set of relative paths (starting from the deployment base directory) of files / directories to ignore during deployment / build the metadata.</param>
        public static Metadata Build(string directoryPath, string[] blacklist = null)
        {
            // Starts with an empty sub path, so every relative path is rooted at directoryPath. A
            // null blacklist excludes nothing.
            var newInstance = new Metadata();
            newInstance.CollectMetadata(directoryPath, string.Empty, blacklist);
            return newInstance;
        }

        /// <summary> 
        /// Recursively used to add files inside sub directories to the metadata.
        /// </summary>
        /// <param name="baseDirectoryPath">The root directory containing the project files that get deployed.</param>
        /// <param name="subPath">The relative sub path from the deployment base directory.</param>
        /// <param name="blacklist">A set of relative paths (starting from the deployment base directory) of files / directories to ignore during deployment.</param>
        public void CollectMetadata(string baseDirectoryPath, string subPath, string[] blacklist)
        {
            // A directory is skipped only on an exact, case-sensitive match of its relative path,
            // and then none of its files or subdirectories are collected.
            if (blacklist != null && blacklist.Contains(subPath))
            {
                return;
            }
            var absoluteFolderPath = Path.Combine(baseDirectoryPath, subPath);
            foreach (var fileFullPath in Directory.EnumerateFiles(absoluteFolderPath))
            {
                var fileNameOnly = Path.GetFileName(fileFullPath);
                if (fileNameOnly == Metadata.FileName)
                {
                    continue;
                }
                var relativePath = Path.Combine(subPath, fileNameOnly);
                if (blacklist != null)
                {
                    // Files are excluded by exact relative path or by name suffix. Every entry is
                    // tested as a suffix, so an entry "Logs" also drops a file named "AppLogs" in
                    // any folder.
                    if (blacklist.Contains(relativePath) || blacklist.Any(e => fileNameOnly.EndsWith(e)))
                    {
                        continue;
                    }
                }
                
                var absolutePath = Path.Combine(baseDirectoryPath, relativePath);
                Entries.Add(new MetadataEntry
                {
                    FilePath = absolutePath,
                    RelativeFilePath = relativePath.Replace('/', '\\'),
                    LastWriteTime = File.GetLastWriteTime(absolutePath).TrimMilliseconds(),
                    Attributes = File.GetAttributes(absolutePath),
                });
            }
            // Files come before subdirectories, and the walk is depth-first. Each subdirectory is
            // checked against the blacklist on entry.
            foreach (var directoryPath in Directory.GetDirectories(absoluteFolderPath))
            {
                this.CollectMetadata(baseDirectoryPath, Path.Combine(subPath, Path.GetFileName(directoryPath)), blacklist);
            }
        }

        /// <summary>
        /// Get the paths of files that are present in this metadata but not present in <paramref name="newerMetadata"/>.
        /// </summary>
        /// <param name="newerMetadata">The newer metadata that should be compared against.</param>
        public IEnumerable<string> GetRemovedFiles(Metadata newerMetadata)
        {
            // Set difference on relative paths. Duplicates are dropped and the order of this
            // snapshot is kept.
            return this.Entries.Select(e => e.RelativeFilePath).Except(newerMetadata.Entries.Select(e => e.RelativeFilePath));
        }

        /// <summary>
        /// Get the paths of files that have been modified in this metadata in comparison to <paramref name="olderMetadata"/>.
        /// </summary>
        /// <param name="olderMetadata">The older metadata that should be compared against.</param>
        public IEnumerable<string> GetChangedFiles(Metadata olderMetadata)
        {
            // Throws ArgumentException if the older snapshot holds the same relative path twice.
            // Keys are case-sensitive.
            var otherEntriesDictionary = olderMetadata.Entries.ToDictionary(e => e.RelativeFilePath, e => e);
            // Files missing from the older snapshot count as changed. Only the trimmed write time
            // is compared, not attributes.
            return from entry in Entries
                   where
                         !otherEntriesDictionary.ContainsKey(entry.RelativeFilePath) ||
                         entry.LastWriteTime != otherEntriesDictionary[entry.RelativeFilePath].LastWriteTime
                   select entry.RelativeFilePath;
        }
    }

    static class DateTimeExtensions
    {
        public static DateTime TrimMilliseconds(this DateTime dt)
        {
            // Keeps Kind, so local and UTC times stay distinct after trimming.
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0, dt.Kind);
        }
    }
}
