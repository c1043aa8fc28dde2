/*
 * Maps each kind of storage file to the ordered CREATE statements that lay out its empty database;
 * SQLiteClientFactory.CreateDatabaseAsync runs them one by one inside a single transaction. The
 * statements are string constants collected into a static dictionary, and GetCreateStatements
 * looks a kind up and throws for any kind that has no entry. Several constants appear in more than
 * one file's list, among them the note, parameter and object value tables. A change to one of
 * those constants therefore changes the layout of every file that uses it.
 */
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

        // The tables below hold the columns the INSERT/SELECT commands of 109's SqlFileStorage/SqlCommands and
        // UserManagerFile name, typed as their parameters bind (ticks and ids INTEGER, texts TEXT, raw values BLOB).

        /// <summary>Texts stored once and referenced by id (alarm and logging files).</summary>
        private const string TextTableEntriesTable =
            "CREATE TABLE IF NOT EXISTS [TextTableEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [HashCode] INTEGER, [Text] TEXT)";
        /// <summary>
        /// Speeds up queries that filter TextTableEntries by Text. IF NOT EXISTS makes running it
        /// again on a file that already has the index harmless.
        /// </summary>
        private const string TextTableEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_TextTableEntries_Text] ON [TextTableEntries] ([Text])";

        /// <summary>Parameter values of alarm and logging entries, stored once per value.</summary>
        private const string ObjectValueEntriesTable =
            "CREATE TABLE IF NOT EXISTS [ObjectValueEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [ValueTypeName] TEXT, " +
            "[BitfieldValue] INTEGER, [StringValue] TEXT, [Checksum] INTEGER, [Data] BLOB)";
        /// <summary>
        /// Speeds up queries that filter by Checksum. The index is not UNIQUE, so several rows may
        /// share the same checksum.
        /// </summary>
        private const string ObjectValueEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_ObjectValueEntries_Checksum] ON [ObjectValueEntries] ([Checksum])";

        /// <summary>
        /// Columns such as DefinitionEntry_Id and SystemLocalizedValue_Id are plain INTEGER columns
        /// with no FOREIGN KEY clause, so SQLite checks none of these links itself; this is true of
        /// every _Id column in this schema.
        /// </summary>
        private const string ParameterDefinitionEntriesTable =
            "CREATE TABLE IF NOT EXISTS [ParameterDefinitionEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [PIndex] INTEGER, " +
            "[Name] TEXT, [Checksum] INTEGER, [ParameterTypeName] TEXT, [ValueSourceKey] TEXT, [AvoidCache] INTEGER, " +
            "[TextGroupFullName] TEXT, [UTC] INTEGER, [TypeName] TEXT, [LocalizableName] TEXT, [DefinitionEntry_Id] INTEGER, " +
            "[SystemLocalizedName] TEXT, [SystemLocalizedValue_Id] INTEGER)";

        /// <summary>The parameters of a stored alarm state or logging entry (StateEntry_Id), nested by Parent_Id.</summary>
        private const string ParameterEntriesTable =
            "CREATE TABLE IF NOT EXISTS [ParameterEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [LocalizableTextKey] TEXT, " +
            "[Timestamp] INTEGER, [Quality] INTEGER, [Value_Id] INTEGER, [ParameterDefinition_Id] INTEGER, [LocalizedName_Id] INTEGER, " +
            "[LocalizedText_Id] INTEGER, [StateEntry_Id] INTEGER, [Parent_Id] INTEGER)";
        /// <summary>
        /// Turns a filter on StateEntry_Id into an index seek; Parent_Id has no index of its own.
        /// </summary>
        private const string ParameterEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_ParameterEntries_StateEntry_Id] ON [ParameterEntries] ([StateEntry_Id])";

        /// <summary>The notes of a stored alarm state, logging entry or trend sample (StateEntry_Id); UTCOffset from schema version 2.</summary>
        private const string NoteEntriesTable =
            "CREATE TABLE IF NOT EXISTS [NoteEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UserName] TEXT, [MachineName] TEXT, " +
            "[Timestamp] INTEGER, [Text] TEXT, [StateEntry_Id] INTEGER, [UTCOffset] INTEGER)";
        /// <summary>
        /// Does the same for notes: their rows are found through StateEntry_Id without scanning the
        /// table.
        /// </summary>
        private const string NoteEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_NoteEntries_StateEntry_Id] ON [NoteEntries] ([StateEntry_Id])";

        /// <summary>
        /// Like most tables here, its Id is AUTOINCREMENT, so SQLite never hands out the id of a
        /// deleted row again.
        /// </summary>
        private const string GroupDefinitionEntriesTable =
            "CREATE TABLE IF NOT EXISTS [GroupDefinitionEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [FullName] TEXT, " +
            "[Checksum] INTEGER, [SystemLocalizedName] TEXT)";

        /// <summary>
        /// Keeps one text column for each alarm state: active, active acknowledged, inactive,
        /// acknowledged inactive and cleared. They sit beside the class name and the acknowledge
        /// mode.
        /// </summary>
        private const string ClassDefinitionEntriesTable =
            "CREATE TABLE IF NOT EXISTS [ClassDefinitionEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Name] TEXT, " +
            "[AcknowledgeMode] INTEGER, [Checksum] INTEGER, [SystemLocalizedName] TEXT, [SystemLocalizedStateTextActive] TEXT, " +
            "[SystemLocalizedStateTextActiveAcknowledged] TEXT, [SystemLocalizedStateTextInactive] TEXT, " +
            "[SystemLocalizedStateTextAcknowledgedInactive] TEXT, [SystemLocalizedStateTextCleared] TEXT)";

        /// <summary>
        /// SQLite has no boolean type, so flags such as LowActive are INTEGER columns.
        /// ClassDefinition_Id points to the class of the type.
        /// </summary>
        private const string AlarmInstanceTypeEntriesTable =
            "CREATE TABLE IF NOT EXISTS [AlarmInstanceTypeEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Name] TEXT, " +
            "[TypeName] TEXT, [Value] INTEGER, [BitNumber] INTEGER, [LowActive] INTEGER, [Priority] INTEGER, [ClassDefinition_Id] INTEGER)";

        /// <summary>
        /// Type and GroupDefinition_Id record the kind and the group of each definition.
        /// StateEntries refer to it through Definition_Id.
        /// </summary>
        private const string DefinitionEntriesTable =
            "CREATE TABLE IF NOT EXISTS [DefinitionEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Type] INTEGER, [Name] TEXT, " +
            "[Checksum] INTEGER, [LocalizableName] TEXT, [LocalizableText] TEXT, [SystemLocalizedName] TEXT, [SystemLocalizedText] TEXT, " +
            "[GroupDefinition_Id] INTEGER)";

        /// <summary>One row per alarm state change; the times are ticks (UTC from schema version 2).</summary>
        private const string StateEntriesTable =
            "CREATE TABLE IF NOT EXISTS [StateEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [ActivationTime] INTEGER, " +
            "[UserName] TEXT, [MachineName] TEXT, [State] INTEGER, [ActivationCount] INTEGER, [ActivationOrder] INTEGER, [Lcid] INTEGER, " +
            "[UTCOffset] INTEGER, [AcknowledgeTime] INTEGER, [DeactivationTime] INTEGER, [Timestamp] INTEGER, " +
            "[LocalizedGroupName_Id] INTEGER, [LocalizedClassName_Id] INTEGER, [LocalizedName_Id] INTEGER, [LocalizedText_Id] INTEGER, " +
            "[Definition_Id] INTEGER, [LocalizedStateText_Id] INTEGER, [TypeInstance_Id] INTEGER)";
        /// <summary>
        /// Serves time-range reads of alarm states. Because the times are tick counts, a range is a
        /// pair of INTEGER bounds.
        /// </summary>
        private const string StateEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_StateEntries_ActivationTime] ON [StateEntries] ([ActivationTime])";

        /// <summary>
        /// EventEntries refer to a category through CategoryEntry_Id.
        /// </summary>
        private const string CategoryEntriesTable =
            "CREATE TABLE IF NOT EXISTS [CategoryEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [FullName] TEXT, [SystemLocalizedName] TEXT)";

        /// <summary>
        /// Each event belongs to one category through CategoryEntry_Id.
        /// </summary>
        private const string EventEntriesTable =
            "CREATE TABLE IF NOT EXISTS [EventEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Name] TEXT, [SystemLocalizedName] TEXT, " +
            "[SystemLocalizedText] TEXT, [CategoryEntry_Id] INTEGER)";

        /// <summary>
        /// Holds one row per logged event, linked to EventEntries by EventEntry_Id. UTCOffset is
        /// stored beside the Timestamp ticks.
        /// </summary>
        private const string LoggingEntriesTable =
            "CREATE TABLE IF NOT EXISTS [LoggingEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [EventEntry_Id] INTEGER, " +
            "[UserName] TEXT, [MachineName] TEXT, [Timestamp] INTEGER, [UTCOffset] INTEGER, [LocalizedCategoryName_Id] INTEGER, " +
            "[LocalizedName_Id] INTEGER, [LocalizedText_Id] INTEGER, [Lcid] INTEGER)";
        /// <summary>
        /// Serves time-range reads of the log entries.
        /// </summary>
        private const string LoggingEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_LoggingEntries_Timestamp] ON [LoggingEntries] ([Timestamp])";

        /// <summary>
        /// Holds one row per trend; SampleEntries point to it through Trend_Id.
        /// </summary>
        private const string TrendEntriesTable =
            "CREATE TABLE IF NOT EXISTS [TrendEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Name] TEXT, [SystemLocalizedText] TEXT, " +
            "[Lcid] INTEGER, [ValueTypeName] TEXT)";

        /// <summary>Trend samples: Timestamp ticks and the raw Int64 value; read per trend by time and by Id order.</summary>
        private const string SampleEntriesTable =
            "CREATE TABLE IF NOT EXISTS [SampleEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Timestamp] INTEGER, [Value] INTEGER, " +
            "[State] INTEGER, [Trend_Id] INTEGER)";
        /// <summary>
        /// The index is ordered by Trend_Id and then by Timestamp. A query for one trend over a
        /// time range therefore reads one contiguous stretch of the index. A query on Timestamp
        /// alone generally cannot seek with it.
        /// </summary>
        private const string SampleEntriesIndex =
            "CREATE INDEX IF NOT EXISTS [IX_SampleEntries_Trend_Id_Timestamp] ON [SampleEntries] ([Trend_Id], [Timestamp])";

        /// <summary>Read by "SELECT *" in column order Id, ClassName, Description.</summary>
        private const string RecipeInfoEntriesTable =
            "CREATE TABLE IF NOT EXISTS [RecipeInfoEntries] ([Id] INTEGER NOT NULL PRIMARY KEY, [ClassName] TEXT, [Description] TEXT)";

        /// <summary>
        /// Here Id is INTEGER PRIMARY KEY without AUTOINCREMENT. SQLite therefore assigns the
        /// current maximum plus one, may reuse the highest id after that row is deleted, and also
        /// accepts ids given explicitly. RecipeInfo_Id ties each value to its recipe.
        /// </summary>
        private const string RecipeValueEntriesTable =
            "CREATE TABLE IF NOT EXISTS [RecipeValueEntries] ([Id] INTEGER NOT NULL PRIMARY KEY, [VariableName] TEXT, [ValueTypeName] TEXT, " +
            "[BitfieldValue] INTEGER, [StringValue] TEXT, [Data] BLOB, [RecipeInfo_Id] INTEGER)";

        /// <summary>
        /// Each change keeps both the new and the previous value in three forms: bitfield, string
        /// and blob. ArrayIndex is stored as text.
        /// </summary>
        private const string RecipeValueChangeEntriesTable =
            "CREATE TABLE IF NOT EXISTS [RecipeValueChangeEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Timestamp] INTEGER, " +
            "[User] TEXT, [Machine] TEXT, [ValueTypeName] TEXT, [NewBitfieldValue] INTEGER, [NewStringValue] TEXT, [NewData] BLOB, " +
            "[PreviousBitfieldValue] INTEGER, [PreviousStringValue] TEXT, [PreviousData] BLOB, [ArrayIndex] TEXT, [RecipeValue_Id] INTEGER)";

        /// <summary>
        /// Notes are attached to a recipe through RecipeInfo_Id.
        /// </summary>
        private const string RecipeNoteEntriesTable =
            "CREATE TABLE IF NOT EXISTS [RecipeNoteEntries] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [Timestamp] INTEGER, [Text] TEXT, " +
            "[User] TEXT, [Machine] TEXT, [RecipeInfo_Id] INTEGER)";

        /// <summary>The user manager's history; the times are read back as DateTime.</summary>
        private const string HistoricalUsersTable =
            "CREATE TABLE IF NOT EXISTS [HistoricalUsers] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [UserName] TEXT COLLATE NOCASE, " +
            "[FirstLogOn] DATETIME, [InvalidatedUntil] DATETIME, [LastValidation] DATETIME, [RemainingLogOns] INTEGER, [PasswordUsedSince] DATETIME)";

        /// <summary>
        /// HistoricalUser_Id ties each stored password row to its row in HistoricalUsers.
        /// </summary>
        private const string HistoricalPasswordsTable =
            "CREATE TABLE IF NOT EXISTS [HistoricalPasswords] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [LastUsed] DATETIME, " +
            "[CryptedPassword] INTEGER, [HistoricalUser_Id] INTEGER)";

        /// <summary>
        /// Each array runs in its listed order, so every CREATE INDEX comes after the table it
        /// indexes. Moving an index in front of its table makes that statement fail and rolls back
        /// the whole transaction. The two index files get only FileDbEntries. MetadataTable and
        /// FileDbEntriesTable have no IF NOT EXISTS, so their lists expect a file that does not yet
        /// contain those tables. Lengths: alarm 16, logging 14, trend archive 6, recipe 5, user
        /// manager 3, index files 1.
        /// </summary>
        private static readonly Dictionary<DatabaseFiles, string[]> statements = new Dictionary<DatabaseFiles, string[]>
        {
            { DatabaseFiles.IndexFile, new[] { FileDbEntriesTable } },
            { DatabaseFiles.TrendIndexFile, new[] { FileDbEntriesTable } },
            {
                DatabaseFiles.AlarmFile, new[]
                {
                    MetadataTable, TextTableEntriesTable, TextTableEntriesIndex, GroupDefinitionEntriesTable, ClassDefinitionEntriesTable,
                    AlarmInstanceTypeEntriesTable, DefinitionEntriesTable, StateEntriesTable, StateEntriesIndex, ObjectValueEntriesTable,
                    ObjectValueEntriesIndex, ParameterDefinitionEntriesTable, ParameterEntriesTable, ParameterEntriesIndex, NoteEntriesTable,
                    NoteEntriesIndex,
                }
            },
            {
                DatabaseFiles.LoggingFile, new[]
                {
                    MetadataTable, TextTableEntriesTable, TextTableEntriesIndex, CategoryEntriesTable, EventEntriesTable, LoggingEntriesTable,
                    LoggingEntriesIndex, ObjectValueEntriesTable, ObjectValueEntriesIndex, ParameterDefinitionEntriesTable, ParameterEntriesTable,
                    ParameterEntriesIndex, NoteEntriesTable, NoteEntriesIndex,
                }
            },
            {
                DatabaseFiles.TrendArchiveFile, new[]
                {
                    MetadataTable, TrendEntriesTable, SampleEntriesTable, SampleEntriesIndex, NoteEntriesTable, NoteEntriesIndex,
                }
            },
            {
                DatabaseFiles.RecipeFile, new[]
                {
                    MetadataTable, RecipeInfoEntriesTable, RecipeValueEntriesTable, RecipeValueChangeEntriesTable, RecipeNoteEntriesTable,
                }
            },
            { DatabaseFiles.UserManagerFile, new[] { MetadataTable, HistoricalUsersTable, HistoricalPasswordsTable } },
        };

        /// <summary>
        /// Returns the array held in the dictionary, not a copy. A caller that writes into it
        /// changes the statements for every later call, so callers must treat it as read-only.
        /// </summary>
        public static string[] GetCreateStatements(DatabaseFiles databaseFile)
        {
            // Example: TrendArchiveFile yields six statements, the metadata, trend, sample and
            // note tables plus two indexes.
            if (statements.TryGetValue(databaseFile, out var result))
            {
                return result;
            }
            // Any kind without an entry throws here. CreateDatabaseAsync calls this before it
            // opens the connection, so nothing is created.
            throw new NotSupportedException($"No SQLite schema for the storage file '{databaseFile}'.");
        }
    }
}
