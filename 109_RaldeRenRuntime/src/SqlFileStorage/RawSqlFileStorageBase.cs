/*
 * Provides SQL-backed historical file storage. The base class maps Id, start, end, the current
 * flag and the system LCID to and from the database metadata. It checks that metadata on open and
 * finalizes a file by writing its end state before closing it. The notes subclass adds insert,
 * update, delete and query of notes. Every finalize and note operation runs as a callback inside
 * ManageDatabaseAccessAsync with true as its first argument, and the callback receives the
 * connection and a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.SqlFileStorage {
    public abstract class RawSqlFileStorageBase : RawSqlFileEntryMetaBase, IHistoricalFileStorage, IFileStorage {
        /// <summary>
        /// The index entry's end, current flag and the LCID are copied into properties first, so
        /// they are already set when the base create runs with the entry's path, name and start;
        /// null is passed as the fourth argument.
        /// </summary>
        public Task CreateAsync(IPowerFailureServer server, IndexFileFileEntry fileDbEntry, int systemLcid) {
            FinalizedTimestamp = fileDbEntry.End;
            Current = fileDbEntry.Current;
            SystemLcid = systemLcid;
            return this.CreateAsync(server, fileDbEntry.FilePath, fileDbEntry.Name, null, fileDbEntry.Start);
        }

        public int SystemLcid { get; set; }

        protected override void OnUpdatePropertiesFromMetaData(DbMetadataCollection metaData) {
            base.OnUpdatePropertiesFromMetaData(metaData);
            // A missing Start falls back to DateTimeOffset.MinValue, which OnValidateMetaData
            // rejects.
            Timestamp = metaData.GetValueOrDefault<DateTimeOffset>("Start", DateTimeOffset.MinValue);
            FinalizedTimestamp = metaData.GetValueOrDefault<DateTimeOffset?>("End");
            Id = metaData.GetValueOrDefault<int>("Id");
            Current = metaData.GetValueOrDefault<bool>("Current");
            // A missing SystemLcid defaults to 1031.
            SystemLcid = metaData.GetValueOrDefault<int>("SystemLcid", 1031);
        }

        /// <summary>
        /// SystemLcid is read from the metadata and written back here.
        /// </summary>
        protected override void OnAddMetadata(DbMetadataCollection metaData) {
            base.OnAddMetadata(metaData);
            metaData.AddOrChange("Id", Id);
            metaData.AddOrChange("Start", Timestamp);
            metaData.AddOrChange("End", FinalizedTimestamp);
            metaData.AddOrChange("Current", Current);
            metaData.AddOrChange("SystemLcid", SystemLcid);
        }

        /// <summary>
        /// When the base open succeeds but validation fails, the file is removed and false is
        /// returned. For example, a file whose metadata has no Start is deleted on open.
        /// </summary>
        protected override async Task<bool> OnOpenAsync(CancellationToken cancellation, bool readOnly) {
            if(!await base.OnOpenAsync(cancellation, readOnly).ConfigureAwait(false))
                return false;

            if(this.OnValidateMetaData())
                return true;

            this.RemoveFile(cancellation);
            return false;
        }

        protected override bool OnValidateMetaData() {
            if(Timestamp == DateTimeOffset.MinValue)
                return false;

            return base.OnValidateMetaData();
        }

        public int Id { get; private set; }

        public DateTimeOffset? FinalizedTimestamp { get; protected set; }

        public bool Current { get; protected set; }

        /// <summary>
        /// Current is cleared and the end timestamp set inside the database access callback. When
        /// previousFileName is non-null, Name is replaced by it and OnFinalizeAsync is told to
        /// persist the name as well. Both branches report true.
        /// </summary>
        public async Task FinalizeAsync(DateTimeOffset closeTimestamp, string previousFileName) {
            using(RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer, $"RawSqlFileStorageBase.FinalizeAsync (Name='{Name}'; previousName='{previousFileName}')"))
            await this.ManageDatabaseAccessAsync(true, async (c, ct) => {
                Current = false;
                FinalizedTimestamp = closeTimestamp;
                if(previousFileName != null) {
                    Name = previousFileName;
                    await OnFinalizeAsync(ct, true).ConfigureAwait(false);
                    return true;
                }

                await OnFinalizeAsync(ct).ConfigureAwait(false);
                return true;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// End and Current, and Name when updateName is true, are written to metadata before
        /// OnCloseAsync, so overrides should keep the close as the last step.
        /// </summary>
        protected virtual Task OnFinalizeAsync(CancellationToken ct, bool updateName = false) {
            WithMetaData(metaData => metaData.AddOrChange("End", FinalizedTimestamp));
            WithMetaData(metaData => metaData.AddOrChange("Current", Current));
            if(updateName == true)
                WithMetaData(metaData => metaData.AddOrChange("Name", Name));

            return OnCloseAsync(ct);
        }
    }

    public abstract class RawSqlFileStorageWithNotesBase : RawSqlFileStorageBase, IHistoricalNotesFile {
        /// <summary>
        /// Returns the int scalar produced by the insert command.
        /// </summary>
        public Task<int> AddNoteAsync(StorableNote storableNote) {
            return this.ManageDatabaseAccessAsync(true, (connection, cancellation) =>
                this.InternalAddNoteAsync(storableNote, connection, cancellation));
        }

        protected Task<int> InternalAddNoteAsync(StorableNote note, DbConnection connection, CancellationToken cancellation) {
            var noteEntry = new Entries.NoteEntry {
                Text = note.Text,
                RemNote = note
            };

            // The insert command is built for the current SchemaVersion.
            return connection.ExecuteCommandScalarAsync<int>(con => HistoricalNotesSqlCommands.GetInsertNoteCommand(con, SchemaVersion, noteEntry), cancellation);
        }

        public Task<bool> ChangeNoteAsync(int noteId, string newText) {
            return this.ManageDatabaseAccessAsync(true, async (connection, cancellation) => {
                // Reports true once the update command has run.
                await connection.ExecuteCommandAsync(con => HistoricalNotesSqlCommands.GetUpdateNoteCommand(con, noteId, newText), cancellation).ConfigureAwait(false);
                return true;
            });
        }

        public Task<bool> RemoveNoteAsync(int noteId) {
            return this.ManageDatabaseAccessAsync(true, async (connection, cancellation) => {
                // Reports true once the delete command has run.
                await connection.ExecuteCommandAsync(con => HistoricalNotesSqlCommands.GetDeleteNoteCommand(con, noteId), cancellation).ConfigureAwait(false);
                return true;
            });
        }

        public Task<RemoteService.RemHistoricalNote[]> GetNotesAsync(IEnumerable<IClause> whereStatements) {
            return this.ManageDatabaseAccessAsync(true, (connection, cancellation) => {
                // Materializing once means the clauses formatted on the next line are the same
                // objects handed to the select command.
                var statements = whereStatements as IClause[] ?? whereStatements.ToArray();
                // Column identifiers in the clauses are mapped to query field names before the
                // select is built.
                statements.FormatQueryFieldNames<HistoricalAlarmNotesColumns>(col => HistoricalNotesSqlCommands.FormatNotesQueryFieldNames(col), null);
                // Both the select and the row reader take SchemaVersion, so they stay matched to
                // the file's schema.
                return connection.GetDataFromQueryAsync<RemoteService.RemHistoricalNote>(con => HistoricalNotesSqlCommands.GetNotesSelectCommand(con, SchemaVersion, statements), rd => HistoricalNotesSqlCommands.GetRemHistoricalNote(rd, SchemaVersion), cancellation);
            });
        }
    }
}
