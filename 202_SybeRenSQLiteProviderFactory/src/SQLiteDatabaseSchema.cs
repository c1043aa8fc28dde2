using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime.Database
{
    /// <summary>
    /// The tables of each storage file, as the runtime's SQL commands read and write them (table and column names
    /// of 109's IndexFile and SqlFileStorage entries).
    /// </summary>
    internal static class SQLiteDatabaseSchema
    {
        /// <summary>The key/value table every storage file (not the index) keeps its metadata in.</summary>
        private const string MetadataTable =
            "CREATE TABLE [MetadataEntries] ([MetadataId] INTEGER NOT NULL PRIMARY KEY, [Key] TEXT NOT NULL, [Value] TEXT)";

        /// <summary>The index of the archive files of a storage context.</summary>
        private const string FileDbEntriesTable =
            "CREATE TABLE [FileDbEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [FilePath] TEXT NOT NULL, " +
            "[Start] TEXT NOT NULL, [End] TEXT, [Hash] TEXT, [Name] TEXT, [Current] INTEGER)";

        private static readonly Dictionary<DatabaseFiles, string[]> statements = new Dictionary<DatabaseFiles, string[]>
        {
            { DatabaseFiles.IndexFile, new[] { FileDbEntriesTable } },
            { DatabaseFiles.TrendIndexFile, new[] { FileDbEntriesTable } },
        };

        public static string[] GetCreateStatements(DatabaseFiles databaseFile)
        {
            if (statements.TryGetValue(databaseFile, out var result))
            {
                return result;
            }
            throw new NotSupportedException($"No SQLite schema for the storage file '{databaseFile}'.");
        }
    }
}
