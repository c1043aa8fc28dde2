using RaldeRen.Runtime.SqlFileStorage.Entries;

namespace RaldeRen.Runtime.SqlFileStorage
{
    /// <summary>
    /// The table names of the storage files, as the entry classes name their tables.
    /// </summary>
    public static class DatabaseSchema
    {
        public const string CategoryTable = CategoryEntry.TableName;
        public const string ClassDefinitionTable = ClassDefinitionEntry.TableName;
        public const string DefinitionTable = DefinitionEntry.TableName;
        public const string EventTable = EventEntry.TableName;
        public const string GroupDefinitionTable = GroupDefinitionEntry.TableName;
        public const string LoggingTable = LoggingEntry.TableName;
        public const string NoteTable = NoteEntry.TableName;
        public const string ObjectValueEntryTable = ObjectValueEntry.TableName;
    }
}
