/*
 * Forwards logging calls from the server's remote interface to native logging, historical-log and
 * log-note interfaces. Category and event names are turned into numeric ids through the Caches
 * lookup, and arrays cross to native code through ComHelper. Most public methods first check that
 * the interface they need is set, then call it inside a try block whose catch passes the exception
 * to CheckServer and returns a neutral default such as null, false, an empty string or NotSet.
 * Historical log data arrives asynchronously: GetHistoricalLogData registers a request under a
 * fresh ticket in logDataRequests and returns its task, and OnRequestedLogData later removes that
 * entry by transaction id, converts the native buffers into entries and completes the task. Texts
 * given to Log and MultiLog pass through ConvertToSkeleton, which resolves resource references and
 * appends encoded parameters, while the user methods map integer result codes onto result enums
 * and compliance flags.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Contexts;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server
{
    /// <summary>
    /// Class representing the WorkSpace server.
    /// Implements a real time database for RaldeRen.
    /// </summary>
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents, IVWItemControlEvents, IVWItemLockEvents, IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        #region Logging
        /// <summary>
        /// Returns the active state of events in one category, or null when the logging interface
        /// is missing, the category is unknown or the call fails. The length of the result comes
        /// from the count LogState returns, not from strEvents. The attribute lets the catch block
        /// also receive corrupted-state exceptions from native code, such as access violations,
        /// which .NET Framework otherwise keeps from managed catch handlers.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool[] GetLogstates(string strCategory, string[] strEvents)
        {
            if (m_Logging == null)
            {
                return null;
            }

            try
            {
                if (!Caches.LoggingCategories.TryGetValue(strCategory, out LogCategory pCategory))
                {
                    return null;
                }

                int nEvents = 0;
                int[] pIDs = null;
                // With strEvents null, a null id array and a count of zero are passed on.
                // Otherwise nEvents is the number of ids SelectIdsFrom yields, and both LogState
                // and FreeArray are given that count.
                if (strEvents != null)
                {
                    pIDs = SelectIdsFrom(strEvents, pCategory.Events).ToArray();
                    nEvents = pIDs.Length;
                }

                IntPtr pbActives;
                IntPtr pIDsP = ComHelper<int>.ArrayToPtr(pIDs);
                int lNumActive = m_Logging.LogState((uint)m_LoggingCookie, pCategory.Id, nEvents, pIDsP, out pbActives);
                // The id buffer is released only after LogState has returned, because the native
                // call reads it during the call.
                ComHelper<int>.FreeArray(pIDsP, nEvents);

                return ComHelper<bool>.PtrToArrayFree(pbActives, lNumActive);
            }
            catch (Exception ex)
            {
                CheckServer("GetLogstates", ex);
            }

            return null;
        }

        /// <summary>
        /// Logs the specified Event into WorkSpace loggin subsystem (Logbuffer)
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemLogSuccess Log(string strCategory, string strEvent, DateTime dtTimestamp, string strText,
                           string strParam1, int nParam2, object[] TextParams, string strUser, string strMachine, int lcid)
        {
            // Each way of failing gives its own RemLogSuccess value: missing interface, unknown
            // category, unknown event, or NotSet when the native call throws.
            if (m_Logging == null)
            {
                return RemLogSuccess.FailureDatabaseConnectionInvalid;
            }

            try
            {
                if (!Caches.LoggingCategories.TryGetValue(strCategory, out LogCategory pCategory))
                {
                    return RemLogSuccess.UnknownCategory;
                }

                if (!pCategory.Events.TryGetValue(strEvent, out LogEvent pEvent))
                {
                    return RemLogSuccess.UnknownEvent;
                }

                // The text is the converted skeleton, else the raw text, else the event's
                // localizable name. For example, a null strText comes back from ConvertToSkeleton
                // as null, so pEvent.Event.LocalizableName is logged. If the text service hands
                // back a null skeleton and no parameters are appended, the raw strText is used.
                string strTextConverted = ConvertToSkeleton(lcid, strText, TextParams) ?? strText ?? pEvent.Event.LocalizableName;

                // User and machine reach the native log as a two-element string array in the
                // by-reference extra-info argument.
                object ExtraInfo = new string[] { strUser, strMachine };

                m_Logging.Log((uint)m_LoggingCookie, pCategory.Id, pEvent.Id, dtTimestamp,
                    strTextConverted, strParam1, nParam2, ref ExtraInfo);

                return RemLogSuccess.Succeeded;
            }
            catch (Exception ex)
            {
                CheckServer("Log", ex);
            }

            return RemLogSuccess.NotSet;
        }

        /// <summary>
        /// Logs a whole batch in one native call. The per-entry arrays are packed into the
        /// extra-info object array in a fixed order: categories, events, timestamps, skeletons,
        /// param1, param2, user, machine. The regular category, event, timestamp and text arguments
        /// carry placeholders (0, 0, DateTime.MaxValue, empty strings). Returns false when the
        /// interface or strTexts is missing or the call throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool MultiLog(int lcid, string[] strCategories, string[] strEvents, DateTime[] dtTimestamps,
            string[] strTexts, string[] strParams1, int[] nParams2, object[][] TextParams, string strUser, string strMachine)
        {
            if (m_Logging == null || strTexts == null)
            {
                return false;
            }

            try
            {
                // Only the texts are converted here, and their count sets the size of arSkeletons.
                // A non-null TextParams needs at least strTexts.Length entries; otherwise the
                // index error is caught and false is returned. The other arrays are passed on as
                // received, without length checks.
                string[] arSkeletons = new string[strTexts.Length];
                for (int i = 0; i < strTexts.Length; i++)
                {
                    arSkeletons[i] = ConvertToSkeleton(lcid, strTexts[i], TextParams != null ? TextParams[i] : null);
                }

                object ExtraInfo = new object[]{
					strCategories,
					strEvents,
					dtTimestamps,
					arSkeletons,
					strParams1,
					nParams2,
					strUser,
					strMachine
				};

                m_Logging.Log((uint)m_LoggingCookie, 0, 0, DateTime.MaxValue, "", "", 0, ref ExtraInfo);

                return true;
            }
            catch (Exception ex)
            {
                CheckServer("MultiLog", ex);
            }

            return false;
        }

        #region Historical Logs
        /// <summary>
        /// Gives an empty string both when the historical-log interface is missing and when the
        /// call fails, so those cases look the same as an empty path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string GetLogFilepath()
        {
            if (m_HistoricalLogs == null)
            {
                return "";
            }

            try
            {
                return m_HistoricalLogs.GetLogFilePath();
            }
            catch (Exception ex)
            {
                CheckServer("GetLogFilepath", ex);
            }

            return "";
        }

        /// <summary>
        /// A true result means only that the native call returned without throwing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool SetLogFilepath(string strNewPath)
        {
            if (m_HistoricalLogs == null)
            {
                return false;
            }

            try
            {
                m_HistoricalLogs.SetLogFilePath(strNewPath);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("SetLogFilepath", ex);
            }

            return false;
        }

        /// <summary>
        /// Uses the same empty-string default as GetLogFilepath.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string GetCurrentLogFile()
        {
            if (m_HistoricalLogs == null)
            {
                return "";
            }

            try
            {
                return m_HistoricalLogs.GetCurrentLogFile();
            }
            catch (Exception ex)
            {
                CheckServer("GetCurrentLogFile", ex);
            }

            return "";
        }

        /// <summary>
        /// Asks the historical-log interface to start a new log file named strFile. True means the
        /// call did not throw.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool SetNextLogFile(string strFile)
        {
            if (m_HistoricalLogs == null)
            {
                return false;
            }

            try
            {
                m_HistoricalLogs.NewLogFile(strFile);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("SetNextLogFile", ex);
            }

            return false;
        }

        /// <summary>
        /// Starts an asynchronous query and returns a task that OnRequestedLogData completes when
        /// native rows arrive for the same request id. A task holding null is returned at once when
        /// the interface is missing or the event filter cannot be paired with the categories.
        /// Unlike the other wrappers, a failure is rethrown after CheckServer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public Task<RemHistoricalLoggingEntry[]> GetHistoricalLogData(int lcid, string fileName, string userName, string machineName, LogFilterCreator.LogFilterServer Filter)
        {
            if (m_HistoricalLogs == null)
            {
                return Task.FromResult<RemHistoricalLoggingEntry[]>(null);
            }

            try
            {
                int lCategories = 0;
                int lEvents = 0;
                int[] arCategoryIDs = null;
                int[] arEventIDs = null;

                // Event names count only when category names are given. Unknown names map to id 0
                // through Category2ID and Event2ID rather than being skipped, so each id array
                // keeps the input length.
                if (Filter.CategoryNames != null)
                {
                    arCategoryIDs = new int[Filter.CategoryNames.Length];
                    for (int i = 0; i < Filter.CategoryNames.Length; i++)
                    {
                        arCategoryIDs[i] = Category2ID(Filter.CategoryNames[i]);
                    }
                    lCategories = arCategoryIDs.Length;

                    if (Filter.EventNames != null)
                    {
                        arEventIDs = new int[Filter.EventNames.Length];
                        // With one category, every event name is looked up in it: categories [A]
                        // with events [x, y] give the ids of A.x and A.y. With equal lengths, the
                        // i-th event belongs to the i-th category. Any other shape, such as two
                        // categories and three events, returns a completed task holding null.
                        if (Filter.CategoryNames.Length == 1)
                        {
                            for (int i = 0; i < Filter.EventNames.Length; i++)
                            {
                                arEventIDs[i] = Event2ID(Filter.CategoryNames[0], Filter.EventNames[i]);
                            }
                        }
                        else if (Filter.CategoryNames.Length == Filter.EventNames.Length)
                        {
                            for (int i = 0; i < Filter.CategoryNames.Length; i++)
                            {
                                arEventIDs[i] = Event2ID(Filter.CategoryNames[i], Filter.EventNames[i]);
                            }
                        }
                        else
                        {
                            return Task.FromResult<RemHistoricalLoggingEntry[]>(null);
                        }

                        lEvents = arEventIDs.Length;
                    }
                }

                IntPtr arCatPtr = ComHelper<int>.ArrayToPtr(arCategoryIDs);
                IntPtr arEventPtr = ComHelper<int>.ArrayToPtr(arEventIDs);

                // The request is stored under its ticket before GetLogData2 is called, so the
                // callback carrying this id as lTransactionID finds a waiting entry. The update
                // delegate replaces any entry already held under the same id.
                int requestId = s_logTickets.GetNext();
                var requestInfo = new AsyncRequestInfo<RemHistoricalLoggingEntry[]>(lcid);
                logDataRequests.AddOrUpdate(requestId, requestInfo, (i, info) => requestInfo);

                m_HistoricalLogs.GetLogData2((uint)m_LoggingCookie, requestId, lCategories, arCatPtr, lEvents, arEventPtr, (uint)lcid, fileName, userName, machineName, Filter.MinTime.ToOADateLimits(), Filter.MaxTime.ToOADateLimits());
                // Both id buffers are released after the native call returns, each with the count
                // it was built for.
                ComHelper<int>.FreeArray(arEventPtr, lEvents);
                ComHelper<int>.FreeArray(arCatPtr, lCategories);

                // The task stays pending until OnRequestedLogData removes the entry and sets its
                // result or exception.
                return requestInfo.Completion.Task;
            }
            catch (Exception ex)
            {
                CheckServer("GetHistoricalLogData", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when no files are reported, when the interface is
        /// missing or when the call fails.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string[] EnumLogfiles()
        {
            if (m_HistoricalLogs == null)
            {
                return null;
            }

            try
            {
                int lLogfiles = m_HistoricalLogs.EnumLogFiles(out IntPtr arNames);

                if (lLogfiles <= 0)
                {
                    return null;
                }

                return ComHelper<string>.PtrToArrayFree(arNames, lLogfiles);
            }
            catch (Exception ex)
            {
                CheckServer("EnumLogfiles", ex);
            }

            return null;
        }

        /// <summary>
        /// Both outputs start at DateTime.MinValue so they hold a defined value on every return
        /// path. The result is true only when the native call set both to something other than
        /// MinValue.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool GetLogFileInfo(string strFilename, out DateTime dtFrom, out DateTime dtTo)
        {
            dtFrom = DateTime.MinValue;
            dtTo = DateTime.MinValue;

            if (m_HistoricalLogs == null)
            {
                return false;
            }

            try
            {
                m_HistoricalLogs.LogFileInfo(strFilename, out dtFrom, out dtTo);

                if (dtFrom == DateTime.MinValue || dtTo == DateTime.MinValue)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                CheckServer("GetLogFileInfo", ex);
            }

            return false;
        }
        #endregion

        #region Log Notes
        /// <summary>
        /// Returns the value from the note interface, or 0 when the interface is missing or the
        /// call throws, so 0 also stands for failure.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public int AddLogNote(string strFilename, int nHistoricalLogID, DateTime dtTimestamp, string strNote)
        {
            if (m_LogNotes == null)
            {
                return 0;
            }

            try
            {
                return m_LogNotes.AddLogNote((uint)m_LoggingCookie, strFilename, nHistoricalLogID, dtTimestamp, strNote);
            }
            catch (Exception ex)
            {
                CheckServer("AddLogNote", ex);
            }

            return 0;
        }

        /// <summary>
        /// True means only that the removal call returned without throwing.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool RemoveLogNote(string strFilename, int nNoteID)
        {
            if (m_LogNotes == null)
            {
                return false;
            }

            try
            {
                m_LogNotes.RemoveLogNote(strFilename, nNoteID);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("RemoveLogNote", ex);
            }

            return false;
        }

        /// <summary>
        /// Returns false only for a missing note interface or an exception from the change call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool ChangeLogNote(string strFilename, int nNoteID, string strNote)
        {
            if (m_LogNotes == null)
            {
                return false;
            }

            try
            {
                m_LogNotes.ChangeLogNote(strFilename, nNoteID, strNote);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("ChangeLogNote", ex);
            }

            return false;
        }

        /// <summary>
        /// Reads the notes of one historical entry as parallel arrays: element i of the returned
        /// notes, dtTimestamps, strUsers and nNoteIDs all describe the same note. The outputs are
        /// set to null first, so they stay null on every other path, including a count of zero or
        /// less.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string[] GetLogNotes(string strFilename, int nHistoricalLogID, out DateTime[] dtTimestamps, out string[] strUsers, out int[] nNoteIDs)
        {
            dtTimestamps = null;
            strUsers = null;
            nNoteIDs = null;

            if (m_LogNotes == null)
            {
                return null;
            }

            try
            {
                int lCountHistoricalNotes = m_LogNotes.GetLogNotes(strFilename, nHistoricalLogID, out var pnNoteIDs, out var pstrUsers, out var pdtTimestamps, out var parNotes);

                if (lCountHistoricalNotes <= 0)
                {
                    return null;
                }

                // Every array is read with the one count the native call returned, which keeps
                // them index-aligned.
                string[] arNotes = ComHelper<string>.PtrToArrayFree(parNotes, lCountHistoricalNotes);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(pdtTimestamps, lCountHistoricalNotes);
                strUsers = ComHelper<string>.PtrToArrayFree(pstrUsers, lCountHistoricalNotes);
                nNoteIDs = ComHelper<int>.PtrToArrayFree(pnNoteIDs, lCountHistoricalNotes);
                return arNotes;
            }
            catch (Exception ex)
            {
                CheckServer("GetLogNotes", ex);
            }

            return null;
        }

        /// <summary>
        /// Works like GetLogNotes but filters a whole file by user and time range. It also fills
        /// nHistoricalLogIDs with the entry id each note belongs to, index-aligned with the notes.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string[] GetLogFileNotes(string strFilename, string strUser, DateTime dtFrom, DateTime dtTo, out DateTime[] dtTimestamps, out string[] strUsers, out int[] nHistoricalLogIDs, out int[] nNoteIDs)
        {
            dtTimestamps = null;
            strUsers = null;
            nHistoricalLogIDs = null;
            nNoteIDs = null;

            if (m_LogNotes == null)
            {
                return null;
            }

            try
            {
                int lCountHistoricalNotes = m_LogNotes.GetLogFileNotes(strFilename, strUser, dtFrom, dtTo, out var pnNoteIDs, out var parHistoricalLogIDs, out var pstrUsers, out var pdtTimestamps, out var parNotes);

                if (lCountHistoricalNotes <= 0)
                {
                    return null;
                }

                string[] arNotes = ComHelper<string>.PtrToArrayFree(parNotes, lCountHistoricalNotes);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(pdtTimestamps, lCountHistoricalNotes);
                strUsers = ComHelper<string>.PtrToArrayFree(pstrUsers, lCountHistoricalNotes);
                nNoteIDs = ComHelper<int>.PtrToArrayFree(pnNoteIDs, lCountHistoricalNotes);
                nHistoricalLogIDs = ComHelper<int>.PtrToArrayFree(parHistoricalLogIDs, lCountHistoricalNotes);
                return arNotes;
            }
            catch (Exception ex)
            {
                CheckServer("GetLogFileNotes", ex);
            }

            return null;
        }
        #endregion
        #endregion
        #region Events

        /// <summary>
        /// Only event number 1 is forwarded, as a storage arrival on the log-history server with
        /// bstrParam1 as the fifth argument. Other event numbers and lParam2 are ignored.
        /// </summary>
        public void OnLogTicker(int lEventNo, string bstrParam1, int lParam2)
        {
            if (!m_bIsConnected)
            {
                return; //Don't forward event since DataManager is already disconnected
            }

            if (lEventNo == 1)
            {
                ForwardStorageChagedEvent("OnLogTicker", RemRaldeRenServers.LogHistory, RemChangeStorageAction.Arrival, "", bstrParam1, "");
            }
        }

        public void OnStartStopLog(int lCatID, int lEventCount, IntPtr plEvents, bool bStart)
        {
        }

        /// <summary>
        /// Completes the request started by GetHistoricalLogData. Each native buffer is a parallel
        /// array of lLogCount elements, and row i of every buffer builds entry i.
        /// </summary>
        public void OnRequestedLogData(int lTransactionID, int lLogCount, IntPtr plCatIDs, IntPtr plEvents, IntPtr pbstrUsers, IntPtr pdTimeStamps,
                                       IntPtr pbstrTexts, IntPtr pbstrParams1, IntPtr plParams2, IntPtr pbstrHistoricalFilenames, IntPtr plLogIDs,
                                       IntPtr pbHasNotes, IntPtr pvArgs)
        {
            if (!m_bIsConnected)
            {
                return; //Don't forward event since DataManager is already disconnected
            }

            // TryRemove lets each transaction id complete at most once. A callback with an unknown
            // or already handled id is only written to the system log.
            if (!logDataRequests.TryRemove(lTransactionID, out var request))
            {
                SystemLog(string.Format("OnRequestedLogData - No corresponding data request to transaction id: {0}", lTransactionID), null);
                return;
            }

            try
            {
                // An empty answer completes the task with null rather than an empty array.
                if (lLogCount == 0)
                {
                    request.Completion.TrySetResult(null);
                    return;
                }

                // One parameter-value cache serves the whole batch and is built for the lcid the
                // request was made with.
                TextParameterCollection cache = new TextParameterCollection(this, request.Lcid);

                int[] arCatIDs = ComHelper<int>.PtrToArray(plCatIDs, lLogCount);
                int[] arEvents = ComHelper<int>.PtrToArray(plEvents, lLogCount);
                string[] arstrUsers = ComHelper<string>.PtrToArray(pbstrUsers, lLogCount);
                DateTime[] ardtTimeStamps = ComHelper<DateTime>.PtrToArray(pdTimeStamps, lLogCount);
                string[] arbstrTexts = ComHelper<string>.PtrToArray(pbstrTexts, lLogCount);
                string[] arbstrParams1 = ComHelper<string>.PtrToArray(pbstrParams1, lLogCount);
                int[] arlParams2 = ComHelper<int>.PtrToArray(plParams2, lLogCount);
                string[] arbstrHistoricalFilenames = ComHelper<string>.PtrToArray(pbstrHistoricalFilenames, lLogCount);
                int[] arlLogIDs = ComHelper<int>.PtrToArray(plLogIDs, lLogCount);
                bool[] arbHasNotes = ComHelper<bool>.PtrToArray(pbHasNotes, lLogCount);
                object[] arvArgs = ComHelper<object>.PtrToArray(pvArgs, lLogCount);

                RemHistoricalLoggingEntry[] aEntry = new RemHistoricalLoggingEntry[lLogCount];
                for (int i = 0; i < lLogCount; i++)
                {
                    RemParameterValueCollection remParameterCollection = new RemParameterValueCollection((ILocalizationValuesService)null);

                    //We must use the param1 to transmit the text id (skeleton) as param1 is in general not used for texts.
                    #region add values to parameter collection
                    if (!string.IsNullOrEmpty(arbstrParams1[i]))
                    {
                        // When SplitParametersFromTextId can parse param1 as a stored text id with
                        // parameters, the parsed value is stored; otherwise the raw string is.
                        var param1TextId = StoredTextData.SplitParametersFromTextId(arbstrParams1[i], (textID, storedValues) => cache.GetParameterValues(textID, storedValues, null));

                        if (param1TextId != null)
                            remParameterCollection.SetParam1ValueAsync(param1TextId).Wait();
                        else
                            remParameterCollection.SetParam1ValueAsync(arbstrParams1[i]).Wait();
                    }

                    // Each async setter is waited on, which blocks this callback thread until the
                    // collection is filled and ready for ToArray.
                    remParameterCollection.SetParam2ValueAsync(arlParams2[i]).Wait();

                    // A parsed text gives the entry its localizable key and adds its parameter
                    // values. An unparsed text leaves LocalizableText null and is kept only as the
                    // text parameter.
                    var text = StoredTextData.SplitParametersFromTextId(arbstrTexts[i], (textID, storedValues) => cache.GetParameterValues(textID, storedValues, null));
                    string textKey = null;
                    if (text != null)
                    {
                        textKey = text.FullTextKey;
                        if (text.ParameterValues != null)
                            remParameterCollection.AddOrUpdateRange(text.ParameterValues);
                    }
                    else
                    {
                        // The returned task is waited on, like the param1 and param2 setters.
                        remParameterCollection.SetTextParameterValueAsync(arbstrTexts[i]).Wait();
                    }

                    //Set Time parameter:
                    remParameterCollection.SetSystemTimeParameterValues(ardtTimeStamps[i]);
                    #endregion

                    // Machine comes from the per-row argument only when that is a string, and is
                    // null otherwise. The storage names the historical file the row came from.
                    aEntry[i] = new RemHistoricalLoggingEntry()
                    {
                        HasNotes = arbHasNotes[i],
                        Timestamp = ardtTimeStamps[i],
                        HistoricalID = arlLogIDs[i],
                        Storage = new RemStorage() { Name = arbstrHistoricalFilenames[i], StorageHandlerName = string.Empty, ServerName = RemRaldeRenServers.LogHistory.ToString() },
                        LocalizableText = textKey,
                        User = arstrUsers[i],
                        Machine = arvArgs[i] as string,
                        StoredParameterValues = remParameterCollection.ToArray()
                    };

                    // Category and event names are filled only when both ids are found in the
                    // caches. Otherwise those fields keep their defaults and the rest of the entry
                    // is still returned.
                    if (Caches.LoggingCategories.TryGetValue(arCatIDs[i], out LogCategory pCategory) &&
                        pCategory.Events.TryGetValue(arEvents[i], out LogEvent pEvent))
                    {
                        aEntry[i].CategoryFullName = pCategory.LoggingCategory.FullName;
                        aEntry[i].Name = pEvent.Event.Name;
                        aEntry[i].LocalizableName = pEvent.Event.LocalizableName;
                        aEntry[i].LocalizableParentName = pCategory.LoggingCategory.LocalizableName;                        
                    }
                }

                request.Completion.TrySetResult(aEntry);
            }
            catch (Exception ex)
            {
                // The request has already been removed, so a failure completes its task with the
                // error.
                SystemLog("OnRequestedLogData", ex);
                // The completion is set with the exception, so the awaiting caller sees the
                // failure instead of waiting forever.
                request.Completion.TrySetException(ex);
            }
        }

        /// <summary>
        /// Raises LoggingEventsModified with ClientId as sender. The null-conditional call does
        /// nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnLoggingEventsModified(string modifiedBy, RemItemModifiedCause cause, string categoryName, RemLoggingEvent[] loggingEvents)
        {
            LoggingEventsModified?.Invoke(ClientId, new RemLoggingEventsModifiedEventArgs
            {
                LoggingEvents = new RemEventCollection
                {
                    CategoryFullName = categoryName,
                    Events = loggingEvents
                },
                Cause = cause,
                ModifiedBy = modifiedBy
            });
        }
        /// <summary>
        /// Follows the same pattern as OnLoggingEventsModified, for a changed category definition.
        /// </summary>
        protected virtual void OnLoggingCategoriesModified(string modifiedBy, RemItemModifiedCause cause, RemLoggingCategoryDefinition loggingCategory)
        {
            LoggingCategoriesModified?.Invoke(ClientId, new RemLoggingCategoryModifiedEventArgs
            {
                LoggingCategory = loggingCategory,
                Cause = cause,
                ModifiedBy = modifiedBy
            });
        }
        #endregion

        public event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;
        public event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoriesModified;

        #region utils

        /// <summary>
        /// Returns 0 for an unknown category name, so 0 serves as the not-found id that reaches the
        /// native filter.
        /// </summary>
        private int Category2ID(string strName)
        {
            if (!Caches.LoggingCategories.TryGetId(strName, out var id))
                return 0;

            return id;
        }

        /// <summary>
        /// Returns 0 when the category is unknown, when the event name is null or when the event is
        /// not in that category.
        /// </summary>
        private int Event2ID(string strCategory, string strEvent)
        {
            if (Caches.LoggingCategories.TryGetValue(strCategory, out var category))
            {
                if (strEvent == null || !category.Events.TryGetId(strEvent, out var id))
                    return 0;

                return id;
            }

            return 0;
        }

        /// <summary>
        /// Turns a text reference into the skeleton stored by the native logger, then appends
        /// encoded parameters. Null or one-character input comes back unchanged, and so does any
        /// input when m_Text is missing. Plain text whose first character is neither '$' nor '@' is
        /// also returned unchanged, with TextParams ignored.
        /// </summary>
        private string ConvertToSkeleton(int lcid, string strTextID, object[] TextParams)
        {
            if (strTextID == null || strTextID.Length <= 1 || m_Text == null)
            {
                return strTextID;
            }

            int lTextID = 0;
            // strSkeleton starts as the input, but each lookup branch below replaces it with what
            // the text service returns through its out parameter.
            string strSkeleton = strTextID;
            // '$' plus a number is a resource id: "$123" asks for id 123 in the given lcid. A
            // number that does not parse leaves lTextID at 0, which is still sent to the service.
            // Text starting with '@' but not "@$" is passed whole, '@' included, as a resource
            // key.
            if (strTextID[0] == '$')
            {
                // resource text
                int.TryParse(
                    strTextID.Substring(1),
                    out lTextID);
                m_Text.GetTextSkeletonByID(
                    (uint)lcid,
                    lTextID,
                    out strSkeleton);
            }
            else if (strTextID[0] == '@')
            {
                // resource key or neutral id
                if (strTextID[1] == '$')
                {
                    // neutral id (from RaldeRen-Script)
                    int.TryParse(
                        strTextID.Substring(2),
                        out lTextID);
                    // For "@$45" the id is parsed from the third character, giving 45.
                    m_Text.GetTextSkeletonByID(
                        (uint)lcid,
                        lTextID,
                        out strSkeleton);
                }
                else
                {
                    // resource key
                    // *** Max. resource size accoording to VWEText.h: MAX_RES_ID = 99.999.999
                    m_Text.GetTextSkeletonByKey(
                        (uint)lcid,
                        strTextID,
                        99999999,
                        out strSkeleton,
                        out lTextID);
                }
            }
            else
            {
                // text as is
                return strTextID;
            }

            // append text parameters to skeleton
            if (TextParams != null)
            {
                // Parameters are appended only after one of the lookup branches. With TextParams
                // null, the skeleton is returned just as the service gave it.
                for (int i = 0; i < TextParams.Length; i++)
                {
                    if (TextParams[i] is string)
                    {
                        // |$ is the delimiter for a string
                        string strParam = (string)TextParams[i];
                        // A '|' inside a string parameter becomes "\%", so the only '|' characters
                        // left are delimiters. For example, "a|b" is appended as "|$a\%b".
                        strSkeleton += "|$" + strParam.Replace("|", "\\%");
                    }
                    else
                    {
                        // |# is the delimiter for a double
                        string strParam = BitConverter.DoubleToInt64Bits(Convert.ToDouble(TextParams[i])).ToString("X16");
                        strSkeleton += "|#";
                        // The loop emits the eight bytes lowest first. For 1.0 the digits are
                        // "3FF0000000000000": n=0 takes Substring(14,2) = "00" and n=7 takes
                        // Substring(0,2) = "3F", so "|#000000000000F03F" is appended.
                        for (int n = 0; n < 8; n++)
                        {
                            strSkeleton += strParam.Substring(14 - n * 2, 2);
                        }
                    }
                }
            }

            return strSkeleton;
        }
        #endregion

        #region Properties
        public RemAuthorizationSystemTypes AuthorizationSystem
        {
            get
            {
                return m_AuthType;
            }
        }

        /// <summary>
        /// Holds the name and id lookups for logging categories and their events, used by the
        /// name-to-id conversions and by OnRequestedLogData. Being get-only, it can be assigned
        /// only in a constructor or initializer.
        /// </summary>
        internal IDataCacheHandler Caches { get; }
        #endregion
        #region Public Methods
        /// <summary>
        /// Maps the user manager's result code onto a result enum and compliance flags. A code with
        /// no case leaves Result at NotSet, as do a missing user manager and an exception. The call
        /// passes strOld before strNew, the reverse of this method's parameter order.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemChangePasswordResult ChangePassword(string strUser, string strNew, string strOld)
        {
            var result = new RemChangePasswordResult()
            {
                Result = RemChangePasswordSuccess.NotSet,
                PasswordCompliance = new RemPasswordCompliance()
            };

            if (m_UserManager == null)
            {
                return result;
            }

            try
            {
                switch (m_UserManager.ChangePassword(strUser, strOld, strNew))
                {
                    case 0: result.Result = RemChangePasswordSuccess.Succeeded; break;
                    case 1317: result.Result = RemChangePasswordSuccess.OldPasswordInvalid; break;
                    case 1323: result.Result = RemChangePasswordSuccess.FailurePasswordExpired; break;
                    // Codes 86 and 28688 both mark the password as forbidden. Only the policy
                    // cases set a compliance flag.
                    case 86: result.PasswordCompliance.ForbiddenPassword = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 1325: result.PasswordCompliance.MaximumLengthExeeded = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 1224: result.Result = RemChangePasswordSuccess.FailurePasswordIsUsed; break;
                    case 28672: result.PasswordCompliance.MustContainLetters = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 28673: result.PasswordCompliance.MustContainDigits = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 28674: result.PasswordCompliance.MustContainSpecialCharacters = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 28688: result.PasswordCompliance.ForbiddenPassword = true; result.Result = RemChangePasswordSuccess.ViolatedPolicies; break;
                    case 1330: result.Result = RemChangePasswordSuccess.FailureLicensExpired; break;
                    case 1351: result.Result = RemChangePasswordSuccess.FailureNotLoggedIn; break;
                }
            }
            catch (Exception ex)
            {
                CheckServer("ChangePassword", ex);
            }

            return result;
        }

        /// <summary>
        /// Creates a user and maps the result code as ChangePassword does. The early returns for a
        /// missing user manager and an unknown group build results without PasswordCompliance and
        /// UserCompliance, so callers must allow those to be null. No case here sets a
        /// UserCompliance flag.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemAddUserResult AddUser(RemUserDefinition NewUser)
        {
            if (m_UserManager == null)
            {
                return new RemAddUserResult() { Result = RemAddUserSuccess.NotSet };
            }

            var result = new RemAddUserResult()
            {
                Result = RemAddUserSuccess.NotSet,
                PasswordCompliance = new RemPasswordCompliance(),
                UserCompliance = new RemUserCompliance()
            };
            try
            {
                // A group id of 0 is treated as an unknown group, and the user manager is not
                // called.
                int userGroupID = UserGroup2ID(NewUser.Group);
                if (userGroupID == 0)
                    return new RemAddUserResult() { Result = RemAddUserSuccess.UnknownGroup };

                // userCode is passed by reference, but its value after the call is not read back
                // into NewUser.
                object userCode = NewUser.Code;
                // A null deactivation time becomes DateTime.MinValue and a null state becomes
                // Active before the call.
                switch (m_UserManager.AddUser(NewUser.Name, NewUser.Password, NewUser.FullName, NewUser.Comment, userGroupID, NewUser.DeactivationTime ?? DateTime.MinValue, UserState2VWEUserState(NewUser.State ?? RemUserStates.Active), ref userCode))
                {
                    case 0: result.Result = RemAddUserSuccess.Succeeded; break;

                    case 86:
                    case 28688:
                        result.PasswordCompliance.ForbiddenPassword = true;
                        result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                        break;

                    case 1325:
                        result.PasswordCompliance.MinimumLengthExeeded = true;
                        result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                        break;

                    case 1224:
                        result.Result = RemAddUserSuccess.LockedPassword;
                        break;

                    case 28673:
                        result.PasswordCompliance.MustContainDigits = true;
                        result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                        break;

                    case 28672:
                        result.PasswordCompliance.MustContainLetters = true;
                        result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                        break;

                    case 28674:
                        result.PasswordCompliance.MustContainSpecialCharacters = true;
                        result.Result = RemAddUserSuccess.ViolatedPasswordPolicies;
                        break;

                    case 1330: result.Result = RemAddUserSuccess.FailureLicensExpired; break;
                    case 1316: result.Result = RemAddUserSuccess.UserExists; break;
                    case 1379: result.Result = RemAddUserSuccess.FailureMaxUserCountReached; break;
                    case 5010: result.Result = RemAddUserSuccess.FailureCustomError; break;
                    case 1319: result.Result = RemAddUserSuccess.UnknownGroup; break;
                }
            }
            catch (Exception ex)
            {
                CheckServer("AddUser", ex);
            }

            return result;
        }
        #endregion
    }
}
