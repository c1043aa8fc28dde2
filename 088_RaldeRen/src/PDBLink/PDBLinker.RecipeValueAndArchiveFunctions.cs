/*
 * Exposes recipe and archive/trend operations of a remote server as awaitable methods on the
 * partial PDBLinker class. Every remote call is built the same way: a method passes the server
 * name and a lambda to CallServerAdapterFunctionAsync, which supplies the remote interface and the
 * ci value that the lambda forwards, along with a boolean flag chosen per operation. A few methods
 * post-process the result, turning a null array into an empty one or keeping only the first
 * element, while the rest return the helper's task directly. Two Fire methods raise the recipe
 * events through InvokeSynchronized.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using NLog;
using RaldeRen.Runtime;

namespace RaldeRen.PDBLink
{
    public partial class PDBLinker
    {
        #region Recipe Functions

        /// <summary>
        /// Each recipe method carries the RecipeFunctions trace group, and the trend methods
        /// further down use TrendingFunctions, so a new method should take the attribute of the
        /// region it is placed in.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<string[]> GetRecipesAsync(string strServer, string strClass)
        {
            // The storage kind is sent as the enum member's name, because ToString on
            // RemRaldeRenServers.RecipeServer yields "RecipeServer", and strClass is passed after
            // it; the string array from the remote call is returned as is, with no null fallback.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetStorageNamesAsync(ci, RemRaldeRenServers.RecipeServer.ToString(),
                                                                                                                                                                             strClass).ConfigureAwait(false), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(string strServer, string strClass, string[] strItems, object[] Values)
        {
            // Items and Values are forwarded as two parallel arrays with no check here, so
            // matching their lengths and pairing item i with value i is up to the caller and the
            // remote side. The method is not async and returns the helper's task as is, so any
            // fault surfaces only when the caller awaits it.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetRecipeValuesAsync(ci, strClass, strItems, Values).ConfigureAwait(false), true);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeValue[]> GetRecipeValuesAsync(string strServer, string strClass, string[] strItems)
        {
            // Returns the helper's task directly, with no empty-array fallback, unlike
            // GetRecipeFileInfosAsync further down.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeValuesAsync(ci, strClass, strItems).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(string strServer, string strClass, string strFile, string[] strItems, bool bNormalized)
        {
            // Reads values from a named file instead of the current set; bNormalized and the item
            // list are forwarded untouched to the remote call.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeValuesFromFileAsync(ci, strClass, strFile, strItems, bNormalized).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public async Task<RemRecipeClassDefinition> GetRecipeClassDefinitionAsync(string strServer, string strClass)
        {
            // The remote API takes a list of classes, so the single class is wrapped in a
            // one-element array, and this method awaits so that it can unwrap the reply.
            var r = await CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeClassDefinitionsAsync(ci, new[] { strClass }).ConfigureAwait(false), false).ConfigureAwait(false);
            // Yields null both when the helper result is null and when the returned array is
            // empty; otherwise only the first definition is kept and any further entries are
            // dropped.
            return r?.FirstOrDefault();
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<string[]> GetRecipeClassesAsync(string strServer)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeClassesAsync(ci).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public async Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(string strServer, string strClass, string[] strFiles)
        {
            // Awaited so that a null reply can be replaced by Array.Empty, a shared zero-length
            // array, which lets callers enumerate the result without a null check.
            return await CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeFileInfosAsync(ci, strClass, strFiles).ConfigureAwait(false), false).ConfigureAwait(false)
                ?? Array.Empty<RemRecipeFileInfo>();
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public async Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string strServer, string[] classes)
        {
            // Same null-to-empty pattern as GetRecipeFileInfosAsync, here for the infos of the
            // requested classes.
            return await CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeClassInfosAsync(ci, classes).ConfigureAwait(false), false).ConfigureAwait(false)
                ?? Array.Empty<RemRecipeClassInfo>();
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<int> AddRecipeNoteAsync(string strServer, string strClass, DateTime dtTimestamp, string strNote)
        {
            // The timestamp and note text go to the remote call unchanged; no time zone conversion
            // is done here, and the int returned remotely is passed back to the caller.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.AddRecipeNoteAsync(ci, strClass, dtTimestamp, strNote).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> RemoveRecipeNoteAsync(string strServer, string strClass, int noteId)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.RemoveRecipeNoteAsync(ci, strClass, noteId).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> ClearRecipeNotesAsync(string strServer, string strClass)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.ClearRecipeNotesAsync(ci, strClass).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeNote[]> GetRecipeNotesAsync(string strServer, string strClass, string strFile, RemClause[] filter)
        {
            // Notes and changes are queried alike: class, file and a RemClause filter array are
            // forwarded as given, and the result has no null fallback.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeNotesAsync(ci, strClass, strFile, filter).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<bool> ClearRecipeChangesAsync(string strServer, string strClass)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.ClearRecipeChangesAsync(ci, strClass).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.RecipeFunctions)]
        public Task<RemRecipeChange[]> GetRecipeChangesAsync(string strServer, string strClass, string strFile, RemClause[] filter)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetRecipeChangesAsync(ci, strClass, strFile, filter).ConfigureAwait(false), false);
        }
        public void FireRecipeLockStateChanged(PDBRecipeLockStateChangedEventArgs e)
        {
            // The null-conditional invoke makes this do nothing when no handler is attached;
            // raising through InvokeSynchronized leaves the calling context to that helper, and
            // the event args object reaches handlers unchanged.
            InvokeSynchronized(() => RecipeLockStateChangedEvent?.Invoke(this, e));
        }
        public void FireRecipeTriggered(PDBRecipeTriggeredEventArgs e)
        {
            // Same pattern as FireRecipeLockStateChanged, for the RecipeTriggered event.
            InvokeSynchronized(() => RecipeTriggered?.Invoke(this, e));
        }
        #endregion
        #region Trend Functions

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> StartArchiveAsync(string strServer, string strArchive)
        {
            // Start, stop and reset each forward only the archive name and return the remote bool.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.StartArchiveAsync(ci, strArchive).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> StopArchiveAsync(string strServer, string strArchive)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.StopArchiveAsync(ci, strArchive).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> ResetArchiveAsync(string strServer, string strArchive)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.ResetArchiveAsync(ci, strArchive).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<string> GetArchivePathAsync(string strServer, string strArchive)
        {
            // Path getters and setters come in pairs for the archive path and the backup path;
            // each forwards the archive name and, for the setters, the new path string without
            // checking it.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchivePathAsync(ci, strArchive).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetArchivePathAsync(string strServer, string strArchive, string strNewPath)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetArchivePathAsync(ci, strArchive, strNewPath).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<string> GetArchiveBackUpPathAsync(string strServer, string strArchive)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchiveBackUpPathAsync(ci, strArchive).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetArchiveBackUpPathAsync(string strServer, string strArchive, string strNewPath)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetArchiveBackUpPathAsync(ci, strArchive, strNewPath).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetTrendStateAsync(string strServer, string strArchive, string[] strTrends, bool bOnline)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetTrendStateAsync(ci, strArchive, strTrends, bOnline).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetArchiveScantimeAsync(string strServer, string strArchive, int nScantime, bool bSaveSettings)
        {
            // nScantime is an int passed without a range check here, and bSaveSettings is
            // forwarded so the remote side decides whether the change is stored.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetArchiveScantimeAsync(ci, strArchive, nScantime, bSaveSettings).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<string> GetCurrentArchiveFileAsync(string strServer, string strArchive)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetCurrentArchiveFileAsync(ci, strArchive).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetNextArchiveFileAsync(string strServer, string strArchive, string strFile)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetNextArchiveFileAsync(ci, strArchive, strFile).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public async Task<string[]> EnumArchivesAsync(string strServer)
        {
            // Awaited so a null archive list becomes an empty array; ConfigureAwait(false) lets
            // the continuation run without returning to the caller's synchronization context.
            return await CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchivesAsync(ci).ConfigureAwait(false), false).ConfigureAwait(false)
                ?? Array.Empty<string>();
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public async Task<string[]> EnumTrendsAsync(string strServer, string strArchive)
        {
            // Same null-to-empty fallback as EnumArchivesAsync, for the trends of one archive.
            return await CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetTrendsAsync(ci, strArchive).ConfigureAwait(false), false).ConfigureAwait(false)
                ?? Array.Empty<string>();
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<string[]> EnumArchiveFilesAsync(string strServer, string strArchive)
        {
            // Unlike the two Enum methods above, this returns the helper's task directly with no
            // empty-array fallback.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchiveFilesAsync(ci, strArchive).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemArchiveFileXRange> GetArchiveFileXRangeAsync(string strServer, string strArchive, string strFile)
        {
            // Takes both the archive and a file name, so the range is asked for one file of the
            // archive rather than the archive as a whole.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchiveFileXRangeAsync(ci, strArchive, strFile).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemArchiveProps> GetArchiveInfoAsync(string strServer, string strArchive)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetArchivePropertiesAsync(ci, strArchive).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemTrendProps> GetTrendInfoAsync(string strServer, string strArchive, string strTrend)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetTrendInfoAsync(ci, strArchive, strTrend).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<RemTrendDisplayProps> GetTrendDisplayParamsAsync(string strServer, string strArchive, string strTrend)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.GetTrendDisplayParamsAsync(ci, strArchive, strTrend).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> SetTrendDisplayParamsAsync(string strServer, string strArchive, string strTrend, RemTrendDisplayProps properties, bool bSaveSettings)
        {
            // Display properties and bSaveSettings pass straight through; properties is the same
            // RemTrendDisplayProps type that GetTrendDisplayParamsAsync returns, so a
            // read-modify-write can reuse that object.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.SetTrendDisplayParamsAsync(ci, strArchive, strTrend, properties, bSaveSettings).ConfigureAwait(false), false);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> AddTrendAsync(string strServer, string strArchive, RemTrendDef properties, bool bSaveSettings)
        {
            // Takes a full RemTrendDef, whereas DeleteTrendAsync below identifies a trend only by
            // archive and trend name.
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.AddTrendAsync(ci, strArchive, properties, bSaveSettings).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<bool> DeleteTrendAsync(string strServer, string strArchive, string strTrend)
        {
            return CallServerAdapterFunctionAsync(strServer, async (remIf, ci) => await remIf.RemoveTrendAsync(ci, strArchive, strTrend).ConfigureAwait(false), true);
        }
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TrendingFunctions)]
        public Task<object> ReadArchiveEntryAsync(string strServer, string strArchive, string strFile, string strSection, string strEntry, object defaultValue)
        {
            // The lambda returns the remote task itself instead of wrapping it in async/await as
            // the other methods do, which avoids an extra state machine; file, section, entry and
            // defaultValue are all forwarded to the remote read.
            return CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ReadArchiveConfigEntryAsync(ci, strArchive, strFile, strSection, strEntry, defaultValue), false);
        }
        #endregion

    }
}
