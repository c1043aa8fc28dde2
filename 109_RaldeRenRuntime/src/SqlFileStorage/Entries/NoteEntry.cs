/*
 * Represents a note attached to a state entry, filled either from stored columns or from a
 * StorableNote; when a note is attached, its user, machine and historical id take precedence over
 * the stored fields.
 */
using System.ComponentModel;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class NoteEntry
    {
        public const string TableName = "NoteEntries";
        public const string FkColumnName = nameof(StateEntry_Id);
        
        private StorableNote storableNote;
        private int id;
        private string userName;
        private string machineName;
        private DbTimestamp timestamp;
        private int? stateEntry_Id;

        internal StorableNote RemNote
        {
            get => storableNote;

            set
            {
                storableNote = value;
                // Timestamp and UTCOffset have no setters and are derived only from the note
                // assigned here; the value must be non-null because its Timestamp is read.
                timestamp = new DbTimestamp(storableNote.Timestamp);
            }
        }

        public int Id
        {
            get => id;
            set => id = value;
        }

        public string UserName
        {
            get => storableNote?.UserName ?? userName;
            // Setting stores only the fallback; while a note is attached the getter keeps
            // returning the note's value.
            set => userName = value;
        }

        public string MachineName
        {
            get => storableNote?.MachineName ?? machineName;
            set => machineName = value;
        }

        public long Timestamp
        {
            get => timestamp.UtcTicks;
        }

        public int UTCOffset
        {
            get => timestamp.UtcOffset10;
        }

        public int? StateEntry_Id { get => storableNote == null ? stateEntry_Id : storableNote.HistoricalId; set => stateEntry_Id = value; }


        [DefaultValue(null)]
        public string Text
        {
            get;
            set;
        }
    }
}
