/*
 * Stores one recipe's info, values, notes and change history in a SQL file entry and reads them
 * back per class name. AddAsync first records the save time, user and machine in the entry's
 * metadata, then inserts the info row, the value rows, the notes and the changes in that order.
 * Changes are linked to value rows through a name-to-id table built while the values are inserted.
 * The read methods fill LastSaved and Name from this entry's Timestamp and Name, and user and
 * machine from the metadata, rather than from the info row. Every method runs its database work
 * inside ManageDatabaseAccessAsync, with true only for AddAsync.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage.Entries;
using RaldeRen.Runtime.SqlFileStorage.SqlCommands;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.Filter;

namespace RaldeRen.Runtime.SqlFileStorage {
	public class SqlRecipeFile : RawSqlFileEntryMetaBase, IRecipeFile {
		#region >> MetaName Constants

		/// <summary>
		/// Keys under which AddAsync writes, and the readers look up, the last-save details in the
		/// entry metadata.
		/// </summary>
		protected static class MetaNameConstants {
			public const string LastSavedFromMachine = "LastSavedFromMachine";
			public const string LastSavedByUser = "LastSavedByUser";
			public const string LastSaved = "LastSaved";
		}

		#endregion

		#region IRecipeFile Implementation

		public Task<RemRecipeActionSuccess> SaveAsync(bool enableDataValidation) {
			return Task.FromResult(RemRecipeActionSuccess.Succeeded);
		}

		public bool? ValidateChecksum() {
			return null;
		}

		public Task AddAsync(IRecipeInfo recipeInfo, IEnumerable<IRecipeValue> values, IEnumerable<IRecipeNote> notes, IEnumerable<IRecipeChange> changes) {
			// The entry Timestamp becomes the recipe's LastSaved; GetStoredDataAsync and
			// GetRecipeInfoAsync later read LastSaved back from here, not from the database row.
			Timestamp = recipeInfo.LastSaved;

			WithMetaData(meta => {
				meta.AddOrChange(MetaNameConstants.LastSavedFromMachine, recipeInfo.LastSavedFromMachine);
				meta.AddOrChange(MetaNameConstants.LastSavedByUser, recipeInfo.LastSavedByUser);
				meta.AddOrChange(MetaNameConstants.LastSaved, recipeInfo.LastSaved);
			});

			return ManageDatabaseAccessAsync(true, async (connection, token) => {

				// insert RecipeInfo
				var maxRecipeInfoId = await connection.GetMaxRecipeInfoEntryIdAsync(token).ConfigureAwait(false);
				// New ids continue after the current maximum, e.g. a maximum of 41 gives this
				// recipe info id 42; values, notes and changes are all linked to it.
				var recipeInfoId = maxRecipeInfoId + 1; // set the recipe info id
				using (var command = RecipeInfoSqlCommands.GetInsertRecipeInfoCommand(connection)) {
					RecipeInfoSqlCommands.AddRecipeInfo(command, recipeInfoId, recipeInfo);
					await command.ExecuteNonQueryAsync(token).ConfigureAwait(false);
				}


				// insert RecipeValues and RecipeNotes by the given RecipeInfo Id
				var maxRecipeValueEntryId = await connection.GetMaxRecipeValueEntryIdAsync(token).ConfigureAwait(false);

				// The name-to-id table is built only when there are changes to insert, and it
				// doubles as the flag for the change block below. Dictionary.Add throws on a
				// repeated VariableName, so value names must be unique within one save.
				IDictionary<string, int> recipeValueNamesToIdTable =
					changes != null && changes.Count() > 0 ? new Dictionary<string, int>() : null;

				// All values are added to one command, which is executed once after the loop.
				// values must not be null, because it is enumerated without a check.
				using (var command = RecipeValueSqlCommands.GetInsertRecipeValueCommand(connection)) {
					var first = true;
					foreach (var recipeValue in values) {
						// The pre-increment gives consecutive ids: with a maximum of 10 and three
						// values, the ids are 11, 12 and 13. first is true only for the first
						// item.
						RecipeValueSqlCommands.AddRecipeValue(command, ++maxRecipeValueEntryId, recipeValue, recipeInfoId, first);
						if (recipeValueNamesToIdTable != null) recipeValueNamesToIdTable.Add(recipeValue.VariableName, maxRecipeValueEntryId);

						if (first) first = false;
					}

					await command.ExecuteNonQueryAsync(token).ConfigureAwait(false);
				}

				// The note insert is skipped entirely when notes is null or empty.
				if (notes != null && notes.Count() > 0) {
					using (var command = RecipeNoteSqlCommands.GetInsertRecipeNoteCommand(connection)) {
						var first = true;
						foreach (var recipeNote in notes) {
							RecipeNoteSqlCommands.AddRecipeNote(command, recipeNote, recipeInfoId, first);
							if (first) first = false;
						}

						await command.ExecuteNonQueryAsync(token).ConfigureAwait(false);
					}
				}


				if (recipeValueNamesToIdTable != null) {
					// Each change finds its value row id by variable name in the table filled
					// above, so changes must be inserted after the values.
					using (var command = RecipeChangeSqlCommands.GetInsertRecipeChangeCommand(connection)) {
						var first = true;
						foreach (var change in changes) {
							RecipeChangeSqlCommands.AddRecipeChange(command, change, recipeValueNamesToIdTable, first);
							if (first) first = false;
						}

						await command.ExecuteNonQueryAsync(token).ConfigureAwait(false);
					}
				}
			});
		}

		/// <summary>
		/// Returns true only when a recipe info row was read and its ClassName equals className by
		/// ordinal string comparison.
		/// </summary>
		public Task<bool> ValidateClass(string className) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				using (DbCommand command = RecipeInfoSqlCommands.GetSelectRecipeInfoCommand(connection, className))
				using (DbDataReader reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false)) {
					var hasRow = reader.HasRows;
					// HasRows alone does not position the reader, so ReadAsync must succeed before
					// GetRecipeInfo reads the row.
					if (hasRow) { hasRow = await reader.ReadAsync(token).ConfigureAwait(false); }
					return hasRow && RecipeInfoSqlCommands.GetRecipeInfo(reader).ClassName == className;
				}
			});
		}
		/// <summary>
		/// Loads info, values, changes and notes for className in four queries on one connection;
		/// the changes and notes queries use no filter (null).
		/// </summary>
		public Task<(IStoredRecipeData, RemRecipeActionSuccess)> GetStoredDataAsync(string className) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				var recipeData = new StorableRecipeDataFromFile();

				using (DbCommand command = RecipeInfoSqlCommands.GetSelectRecipeInfoCommand(connection, className))
				using (DbDataReader reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false)) {
					var hasRow = reader.HasRows;
					if (hasRow) { hasRow = await reader.ReadAsync(token).ConfigureAwait(false); }
					// When no info row exists, RecipeInfo is left unset, but values, changes and
					// notes are still read and Succeeded is still returned.
					if (hasRow) {
						DbRecipeInfoEntry recipeInfo = RecipeInfoSqlCommands.GetRecipeInfo(reader);
						recipeInfo.LastSaved = Timestamp;
						recipeInfo.Name = Name;

						WithMetaData(metaData => {
							// Metadata keys that are missing yield empty strings rather than null.
							recipeInfo.LastSavedByUser = metaData.GetValueOrDefault(MetaNameConstants.LastSavedByUser, string.Empty);
							recipeInfo.LastSavedFromMachine = metaData.GetValueOrDefault(MetaNameConstants.LastSavedFromMachine, string.Empty);
						});
						recipeData.RecipeInfo = recipeInfo;
					}
				}

				using (DbCommand command = RecipeValueSqlCommands.GetSelectRecipeValuesCommand(connection, className)) {
					recipeData.Values = (await command.GetResultFromExecuteReaderAsync<IRecipeValue>(
						rdr => RecipeValueSqlCommands.GetRecipeValue(rdr), token)
						.ConfigureAwait(false)).ToArray();
				}

				using (DbCommand command = RecipeChangeSqlCommands.GetSelectRecipeChangesCommand(connection, className, null)) {
					recipeData.Changes = (await command.GetResultFromExecuteReaderAsync(
						rdr => RecipeChangeSqlCommands.GetRecipeChange(rdr), token)
						.ConfigureAwait(false)).Cast<IRecipeChange>().ToArray();
				}

				using (DbCommand command = RecipeNoteSqlCommands.GetSelectRecipeNotesCommand(connection, className, null)) {
					recipeData.Notes = (await command.GetResultFromExecuteReaderAsync(
						rdr => RecipeNoteSqlCommands.GetRecipeNote(rdr), token)
						.ConfigureAwait(false)).Cast<IRecipeNote>().ToArray();
				}

				return ((IStoredRecipeData)recipeData, RemRecipeActionSuccess.Succeeded);
			});
		}
		/// <summary>
		/// Builds the file info the same way GetStoredDataAsync builds its RecipeInfo, returning
		/// null with UnknownError when className has no info row.
		/// </summary>
		public Task<(RemRecipeFileInfo, RemRecipeActionSuccess)> GetRecipeInfoAsync(string className) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				using (DbCommand command = RecipeInfoSqlCommands.GetSelectRecipeInfoCommand(connection, className))
				using (DbDataReader reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false)) {
					var hasRow = reader.HasRows;
					if (hasRow) { hasRow = await reader.ReadAsync(token).ConfigureAwait(false); }
					if (hasRow) {
						DbRecipeInfoEntry recipeInfo = RecipeInfoSqlCommands.GetRecipeInfo(reader);
						recipeInfo.LastSaved = Timestamp;
						recipeInfo.Name = Name;

						WithMetaData(metaData => {
							recipeInfo.LastSavedByUser = metaData.GetValueOrDefault(MetaNameConstants.LastSavedByUser, string.Empty);
							recipeInfo.LastSavedFromMachine = metaData.GetValueOrDefault(MetaNameConstants.LastSavedFromMachine, string.Empty);
						});

						return (recipeInfo.ToRemRecipeFileInfo(), RemRecipeActionSuccess.Succeeded);
					}
				}
				return ((RemRecipeFileInfo)null, RemRecipeActionSuccess.UnknownError);
			});
		}

		public Task<(IEnumerable<IRecipeValue>, RemRecipeActionSuccess)> GetRecipeValuesAsync(string className) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				// Only DbException is turned into an empty result with UnknownError; any other
				// exception propagates to the caller.
				try {
					using (DbCommand command = RecipeValueSqlCommands.GetSelectRecipeValuesCommand(connection, className)) {
						var recipeValues = await command.GetResultFromExecuteReaderAsync<IRecipeValue>(
							rdr => RecipeValueSqlCommands.GetRecipeValue(rdr), token)
							.ConfigureAwait(false);

						return (recipeValues, RemRecipeActionSuccess.Succeeded);
					}
				} catch (DbException) {
					return (Array.Empty<IRecipeValue>(), RemRecipeActionSuccess.UnknownError);
				}
			});
		}

		public Task<(IEnumerable<IRecipeChange>, RemRecipeActionSuccess)> GetRecipeChangesAsync(string className, IEnumerable<IClause> filter) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				try {
					// The filter clauses are changed in place before the command is built:
					// Timestamp values are formatted for the query, and field names are mapped to
					// the select's column names.
					filter.FormatTimestampQueryValue<RecipeColumns>(col => col == RecipeColumns.Timestamp);
					filter.FormatQueryFieldNames<RecipeColumns>(col => RecipeChangeSqlCommands.FormatSelectQueryFieldNames(col), null);

					using (DbCommand command = RecipeChangeSqlCommands.GetSelectRecipeChangesCommand(connection, className, filter)) {
						var recipeChanges = await command.GetResultFromExecuteReaderAsync<DbRecipeValueChangeEntry>(
							rdr => RecipeChangeSqlCommands.GetRecipeChange(rdr), token)
							.ConfigureAwait(false);

						return (recipeChanges.Cast<IRecipeChange>(), RemRecipeActionSuccess.Succeeded);
					}
				} catch (DbException) {
					return (Array.Empty<IRecipeChange>(), RemRecipeActionSuccess.UnknownError);
				}
			});
		}

		public Task<(IEnumerable<IRecipeNote>, RemRecipeActionSuccess)> GetRecipeNotesAsync(string className, IEnumerable<IClause> filter) {
			return ManageDatabaseAccessAsync(false, async (connection, token) => {
				try {
					// The filter is passed as given; unlike GetRecipeChangesAsync, no timestamp or
					// field-name formatting is applied first.
					using (DbCommand command = RecipeNoteSqlCommands.GetSelectRecipeNotesCommand(connection, className, filter)) {
						var recipeNotes = await command.GetResultFromExecuteReaderAsync(
							rdr => RecipeNoteSqlCommands.GetRecipeNote(rdr), token)
							.ConfigureAwait(false);

						return (recipeNotes.Cast<IRecipeNote>(), RemRecipeActionSuccess.Succeeded);
					}
				} catch (DbException) {
					return (Array.Empty<IRecipeNote>(), RemRecipeActionSuccess.UnknownError);
				}
			});
		}

		#endregion

		bool supportMultilineInsert = true;

		protected override Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken ct) {
			var factory = DataBaseClientFactory.Instance;
			// Without a client factory instance, the database is not created and the task
			// completes at once.
			if (factory == null) return Task.CompletedTask;
			return factory.CreateDatabaseAsync(connection, DatabaseFiles.RecipeFile, ct);
		}
	}
}
