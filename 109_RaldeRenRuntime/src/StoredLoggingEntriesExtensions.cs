/*
 * Flattens a stored logging query result into one self-contained RemHistoricalLoggingEntry per
 * entry, resolving each entry's event definition and that event's category by id. The work runs
 * lazily on enumeration and yields an empty sequence when no storage information is present. For
 * each entry, three localization keys are built from the category path and the event name, and the
 * language server turns them into text ids.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.LanguageServer;

namespace RaldeRen.Runtime
{
    using System.Collections.Generic;

    public static class StoredLoggingEntriesExtensions
    {
        public static IEnumerable<RemHistoricalLoggingEntry> ToFlatHistoricalLoggingEntries(this RemStoredLoggingEntries storedLoggingEntriese, ILanguageServer languageServer)
        {
            if (storedLoggingEntriese.StorageInfo == null)
                yield break;

            // These tables are built once per enumeration and used by every entry. The same holds
            // for the RemStorage below, which every yielded entry references.
            IndexDictionary<RemStoredLoggingCategoryDefinition> categoryDefs = new IndexDictionary<RemStoredLoggingCategoryDefinition>(itm => itm.Id, storedLoggingEntriese.CategoryDefinitions);
            IndexDictionary<RemStoredLoggingEventDefinition> eventDefs = new IndexDictionary<RemStoredLoggingEventDefinition>(itm => itm.Id, storedLoggingEntriese.EventDefinitions);
            RemStorage storage = new RemStorage
            {
                Name = storedLoggingEntriese.StorageInfo.ContextName,
                StorageHandlerName = storedLoggingEntriese.StorageInfo.StorageHandlerName,
                ServerName = storedLoggingEntriese.StorageInfo.ServerName
            };
            foreach (RemStoredLoggingEntry entry in storedLoggingEntriese.Entries)
            {
                RemStoredLoggingEventDefinition eventDefinition = eventDefs.GetWith(entry.EventDefinitionId);
                // A null category lookup gives an empty path. For category Process and event Start
                // the keys are @LoggingSystem.Events.Process.Start, the same key with Text
                // appended, and @LoggingSystem.Categories.Process for the parent.
                string categoryFullName = categoryDefs.GetWith(eventDefinition.CategoryDefinitionId)?.FullName ?? string.Empty;
                string localName = "@LoggingSystem.Events." + categoryFullName + "." + eventDefinition.Name;
                string localText = "@LoggingSystem.Events." + categoryFullName + "." + eventDefinition.Name + "Text";
                string localParentName = "@LoggingSystem.Categories." + categoryFullName;

                RemHistoricalLoggingEntry loggingEntry = new RemHistoricalLoggingEntry
                {
                    HistoricalID = entry.Id,
                    Name = eventDefinition.Name,
                    CategoryFullName = categoryFullName,
                    Machine = entry.Machine,
                    User = entry.User,
                    HasNotes = entry.HasNotes,
                    Storage = storage,
                    Timestamp = entry.Timestamp.DateTime,
                    UtcTimestamp = entry.Timestamp.UtcDateTime,
                    StoredParameterValues = entry.ParameterValues,
                    LocalizableParentName = languageServer.GetServerTextId(localParentName),
                    LocalizableName = languageServer.GetServerTextId(localName),
                    LocalizableText = languageServer.GetServerTextId(localText),
                    StoredLogTexts = entry.LogTexts
                };

                yield return loggingEntry;
            }
        }
    }
}
