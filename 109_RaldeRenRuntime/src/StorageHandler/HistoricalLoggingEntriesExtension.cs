/*
 * Filters stored logging entries against where clauses and turns each match into a remote
 * historical logging entry. SelectRemLoggingEntriesEntries converts the clauses once, then walks
 * the entries lazily. For each entry, ExecuteClauses asks GetColumnValue for the value of each
 * clause's column. Matching entries go through ToRemHistoricalLoggingEntry, which builds
 * localizable keys and replaces them with ids from the language server.
 */
namespace RaldeRen.Runtime.StorageHandler
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using RaldeRen.Runtime.Filter;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.Internals.Extensions;
	using RaldeRen.Runtime.LoggingServer;
	using RaldeRen.Runtime.SqlFileStorage;
	using RaldeRen.Runtime.LanguageServer;

	internal static class HistoricalLoggingEntriesExtension
	{
		public static IEnumerable<RemHistoricalLoggingEntry> SelectRemLoggingEntriesEntries(this IEnumerable<StorableLoggingEntry> storableLoggingEntries, IEnumerable<IClause> clauses, ILanguageServer languageServer, RemStorage storage)
		{
			// Converted once into an array so that every entry is tested against the same
			// executable clauses, instead of converting them again per entry.
			var executableClauses =
					clauses
					.ToExecutableClauses<HistoricalLogEntryColumns>()
					.ToArray();

			// This is an iterator, so nothing is filtered or converted until the caller enumerates
			// the result.
			foreach (var storableLoggingEntry in storableLoggingEntries)
			{
				if (
					executableClauses.ExecuteClauses(
						whereClause => GetColumnValue(storableLoggingEntry, whereClause, storage)))
				{
					yield return storableLoggingEntry.ToRemHistoricalLoggingEntry(languageServer, storage);
				}
			}
		}

		internal static RemHistoricalLoggingEntry ToRemHistoricalLoggingEntry(this StorableLoggingEntry entryToStore, ILanguageServer languageServer, RemStorage storage)
		{
			var categoryFullName = entryToStore.EventDefinition.CategoryDefinition.FullName;

			// Keys are built from the category full name and the event name, e.g. category "A.B"
			// and event "Start" give "@LoggingSystem.Events.A.B.StartText" and
			// "@LoggingSystem.Categories.A.B". Timestamp and UtcTimestamp both come from the same
			// stored timestamp.
			var reLoggingEntry = new RemHistoricalLoggingEntry
			{
				HistoricalID = entryToStore.HistoricalId,
				Timestamp = entryToStore.Timestamp.DateTime,
				HasNotes = !string.IsNullOrEmpty(entryToStore.NoteText),
				Machine = entryToStore.Machine,
				User = entryToStore.User,
				Storage = storage,
				StoredParameterValues = entryToStore.ParameterValues.Select(pv => pv.FromStoreableParameterValue(languageServer)).ToArray(),
				UtcTimestamp = entryToStore.Timestamp.UtcDateTime,
				LocalizableText = "@LoggingSystem.Events." + categoryFullName + "." + entryToStore.EventDefinition.Name + "Text",
				LocalizableName = "@LoggingSystem.Events." + categoryFullName + "." + entryToStore.EventDefinition.Name,
				LocalizableParentName = "@LoggingSystem.Categories." + categoryFullName,
				Name = entryToStore.EventDefinition.Name,
				CategoryFullName = categoryFullName
			};


			// The keys built above are overwritten with the ids the language server returns for
			// them, so the keys must be built first.
			reLoggingEntry.LocalizableText = languageServer.GetServerTextId(reLoggingEntry.LocalizableText);
			reLoggingEntry.LocalizableName = languageServer.GetServerTextId(reLoggingEntry.LocalizableName);
			reLoggingEntry.LocalizableParentName = languageServer.GetServerTextId(reLoggingEntry.LocalizableParentName);


			return reLoggingEntry;
		}

		/// <summary>
		/// StorageHandlerName is read from the storage, not from the entry. Any other unhandled
		/// column throws ArgumentOutOfRangeException, which ends the enumeration in
		/// SelectRemLoggingEntriesEntries.
		/// </summary>
		private static object GetColumnValue(this StorableLoggingEntry logEntryToStore, IWhereClause whereClause, RemStorage storage)
		{
			var exeWhereClause = whereClause.ToExecutable<HistoricalLogEntryColumns>();
			switch (exeWhereClause.Field)
			{
				case HistoricalLogEntryColumns.CategoryFullName:
					return logEntryToStore.EventDefinition.CategoryDefinition.FullName;
				case HistoricalLogEntryColumns.EventName:
					return logEntryToStore.EventDefinition.Name;
				case HistoricalLogEntryColumns.Timestamp:
					return logEntryToStore.Timestamp;
				case HistoricalLogEntryColumns.User:
					return logEntryToStore.User;
				case HistoricalLogEntryColumns.Machine:
					return logEntryToStore.Machine;
				case HistoricalLogEntryColumns.StorageHandlerName:
					return storage.StorageHandlerName;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
