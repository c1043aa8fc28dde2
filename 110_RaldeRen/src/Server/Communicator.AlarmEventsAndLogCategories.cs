/*
 * Exposes alarm notes, extended alarm parameters and logging categories and events from the
 * server's COM interfaces, and turns alarm and storage callbacks from the server into queued
 * client events. Outgoing calls marshal unmanaged arrays back through ComHelper, while incoming
 * callbacks either queue an event action or complete a pending request found in alarmDataRequests
 * by transaction id. Shared state lives in Caches (alarm parameter infos, custom alarms, logging
 * categories with their events) and in clientInfo, which is read under clientInfoLock.
 * InitLogClient must fill or rehook the category cache before cache change notifications reach
 * clients, and ExitLogClient detaches the same handlers. Most failures go to CheckServer or
 * SystemLog and produce null, false, zero or None.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Security;
using RaldeRen.Server.Interop;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace RaldeRen.Server
{
    public partial class Communicator : IDisposable, IVWEMEvents, IVWEvents,
                                                         IVWItemControlEvents, IVWItemLockEvents,
                                                         IAlarmFromServer3, IHistoricalAlarmEvents3, IVWLogEvents, IVWUserEvents, IVWRecipeEvents2, ITrendEvents
    {
        /// <summary>
        /// Raised through the event queue by ForwardStorageChagedEvent, for example when the alarm
        /// ticker reports an added alarm.
        /// </summary>
        public event EventHandler<RemStorageChangedEventArgs> StorageChanged;

        /// <summary>
        /// On .NET Framework this attribute lets the catch block below also receive corrupted-state
        /// exceptions, such as access violations raised inside the native call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public string[] GetAlarmFileNotes(String strFilename, String strUser, DateTime dtFrom, DateTime dtTo, out DateTime[] dtTimestamps, out String[] strUsers, out int[] nHistoricalAlarmIDs, out int[] nNoteIDs)
        {
            // Each out array is set to null first, so every early return and every failure leaves
            // the caller with null arrays rather than unassigned ones.
            dtTimestamps = null;
            strUsers = null;
            nHistoricalAlarmIDs = null;
            nNoteIDs = null;
            // Without the notes COM object there is nothing to ask, so the method returns null
            // with all outputs null.
            if (m_HistoricalAlarmNotes == null)
                return null;
            try
            {
                IntPtr pstrNotes, pNoteIDs, pAlarmIDs, pstrUsers, pdtTimestamps;
                // The server returns the count and five parallel unmanaged arrays. Index i of each
                // array describes the same note: its id, alarm id, user, timestamp and text.
                var nCount = m_HistoricalAlarmNotes.GetFileNotes(strFilename, strUser, dtFrom, dtTo, out pNoteIDs, out pAlarmIDs, out pstrUsers, out pdtTimestamps, out pstrNotes);
                if (nCount <= 0)
                    return null;

                // Each array is copied into managed memory and its native buffer is freed, using
                // the same count for every array. A count of 3 yields five arrays of length 3.
                nNoteIDs = ComHelper<int>.PtrToArrayFree(pNoteIDs, nCount);
                nHistoricalAlarmIDs = ComHelper<int>.PtrToArrayFree(pAlarmIDs, nCount);
                strUsers = ComHelper<String>.PtrToArrayFree(pstrUsers, nCount);
                dtTimestamps = ComHelper<DateTime>.PtrToArrayFree(pdtTimestamps, nCount);
                return ComHelper<String>.PtrToArrayFree(pstrNotes, nCount);
            }
            catch (Exception ex)
            {
                CheckServer("GetAlarmFileNotes", ex);
            }
            return null;

        }

        /// <summary>
        /// The parameter is resolved through the cached lookup in GetParamTypeInfo, so repeated
        /// names do not reach the server again once they have resolved to a valid type.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public RemExtAlarmParamType GetAlarmParamInfo(string strParam, out int nParam, out string strDescription)
        {
            nParam = 0;
            strDescription = "";
            if (m_ExtendedAlarmInfo == null)
                return RemExtAlarmParamType.None;
            try
            {
                // A null result covers both an unknown name and a missing COM object. Both cases
                // end as None with nParam 0 and an empty description.
                var info = GetParamTypeInfo(strParam);
                if (info == null)
                    return RemExtAlarmParamType.None;

                nParam = info.Parameter;
                strDescription = info.Description;
                return info.Type;
            }
            catch (Exception ex)
            {
                CheckServer("GetAlarmParamInfo", ex);
            }

            return RemExtAlarmParamType.None;
        }


        /// <summary>
        /// Reads the alarm-type channel of the extended info as a 4-byte integer. 0 is returned
        /// when the COM object is absent, when the stream is empty, or when the call fails.
        /// </summary>
        public int GetParentAlarmId(int alarmId)
        {
            if (m_ExtendedAlarmInfo == null)
                return 0;
            try
            {
                IStream pStream = null;
                // Locale 0 is passed because the value read here is numeric and does not depend on
                // language.
                uint dwSize = m_ExtendedAlarmInfo.GetExtendedAlarmInfo(alarmId, EXT_INFO_ALARMTYPE, 0, out pStream);
                if (dwSize == 0)
                    return 0;

                // Stream2Object returns an int only when exactly 4 bytes came back. Any other size
                // gives null, and the cast then throws, which the catch block below handles.
                return (int)Stream2Object(pStream, RemExtAlarmParamType.Long, dwSize);
            }
            catch (Exception ex)
            {
                CheckServer("GetParentAlarmId", ex);
            }
            return 0;
        }


        /// <summary>
        /// Looks up the channel id and type for the name, then reads that channel for the given
        /// alarm in the given locale and converts the bytes according to the type.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public object GetAlarmParam(int alarmId, uint lcid, string strParam)
        {
            if (m_ExtendedAlarmInfo == null)
                return null;
            try
            {
                IStream pStream = null;
                // The type must be known before the read, because it decides how Stream2Object
                // interprets the bytes.
                var paramTypeInfo = GetParamTypeInfo(strParam);
                if (paramTypeInfo == null)
                    return null;

                // The returned size is the byte count waiting in the stream. 0 means the alarm has
                // no value for this channel.
                uint dwSize = m_ExtendedAlarmInfo.GetExtendedAlarmInfo(alarmId, paramTypeInfo.Id, lcid, out pStream);
                if (dwSize == 0)
                    return null;

                return Stream2Object(pStream, paramTypeInfo.Type, dwSize);
            }
            catch (Exception ex)
            {
                CheckServer("GetAlarmParam", ex);
            }
            return 0;
        }


        /// <summary>
        /// Name-to-channel lookups are memoized in Caches.ExtAlarmParams. The factory asks the
        /// server for the channel id and its type, parameter number and description.
        /// </summary>
        private ExtAlarmParamTypeInfo GetParamTypeInfo(string strName)
        {
            if (m_ExtendedAlarmInfo == null)
                return null;
            try
            {
                // The last argument is a predicate that keeps results whose type is None out of
                // the cache, so such names are asked again on the next call.
                return Caches.ExtAlarmParams.GetOrAddIfValid(strName, name =>
                {
                    var lId = m_ExtendedAlarmInfo.Channel2ID(name);
                    // Channel id 0 means the server does not know the name. The factory then
                    // returns null, and the caller reports None.
                    if (lId == 0)
                        return null;

                    int lParameter;
                    string strDescription;

                    // The server's channel type code is cast and then shifted up by one, giving
                    // the RemExtAlarmParamType value stored as Type.
                    return new ExtAlarmParamTypeInfo
                    {
                        Name = name,
                        Id = lId,
                        Type = (RemExtAlarmParamType)m_ExtendedAlarmInfo.GetChannelInfo(lId, out lParameter, out strDescription) + 1,
                        Parameter = lParameter,
                        Description = strDescription
                    };
                }, info => info.Type != RemExtAlarmParamType.None); // do not cache "invalid" infos
            }
            catch (Exception ex)
            {
                CheckServer("AlarmParam2ID", ex);
            }
            return null;
        }


        /// <summary>
        /// Copies the whole stream into a byte array, releases the COM stream, and then interprets
        /// the bytes according to the parameter type.
        /// </summary>
        private object Stream2Object(IStream pStream, RemExtAlarmParamType ParamType, uint dwSize)
        {
            // An empty or missing stream yields an empty string, not null, whatever type was asked
            // for.
            if (dwSize == 0 || pStream == null)
                return "";
            // Holds an 8-byte native slot for the read count that IStream.Read reports. It is
            // zeroed before the call and freed right after.
            IntPtr lpcbRead = Marshal.AllocCoTaskMem(8);
            Marshal.WriteInt64(lpcbRead, 0);
            byte[] data = new byte[dwSize];

            // Reads all dwSize bytes in one call into the managed buffer.
            pStream.Read(data, (int)dwSize, lpcbRead);
            Marshal.ReadInt64(lpcbRead);
            Marshal.FreeCoTaskMem(lpcbRead);
            // The stream is released here, before conversion, so each stream passed in is consumed
            // by a single call.
            Marshal.ReleaseComObject(pStream);
            // Long requires exactly 4 bytes and Double exactly 8, otherwise null is returned. For
            // example, bytes 2A 00 00 00 give 42 on a little-endian machine. Text decodes all
            // bytes as UTF-16, and File or any other type returns the raw bytes.
            switch (ParamType)
            {
                case RemExtAlarmParamType.Long: if (dwSize == 4) return BitConverter.ToInt32(data, 0); break;
                case RemExtAlarmParamType.Double: if (dwSize == 8) return BitConverter.ToDouble(data, 0); break;
                case RemExtAlarmParamType.Text: return Encoding.Unicode.GetString(data, 0, (int)dwSize);

                case RemExtAlarmParamType.File:
                default:
                    return data;
            }

            return null;
        }


        /// <summary>
        /// Drops the notification when disconnected or when no client handler is registered.
        /// Otherwise it copies the alarms out of native memory before queueing.
        /// </summary>
        public void OnNewAlarm3(int nAlarmCount, IntPtr pAlarms)
        {
            if (!m_bIsConnected)
                return;

            if (registeredAlarmsChanged == null)
                return;

            try
            {
                var texts = new TextParameterCollection(this, 0);
                // The native array belongs to the caller only for the duration of this callback,
                // so it is copied now rather than inside the queued action.
                var alarms = ComHelper<ALARM_TRANSFER_3>.PtrToArray(pAlarms, nAlarmCount);
                // SendNewAlarms runs on the thread pool from a queued action, so this COM callback
                // returns without waiting for it.
                EnqueueAlarmEventAction("OnNewAlarmX", async sender => await Task.Run(() => SendNewAlarms(alarms)));
            }
            catch (Exception ex)
            {
                SystemLog("OnNewAlarmX", ex);
            }
        }

        /// <summary>
        /// The alarm state changes are copied out of native memory at once, because the queued
        /// action runs later.
        /// </summary>
        public void OnAlarmChange3(int nAlarmCount, IntPtr pStates)
        {
            if (!m_bIsConnected)
                return;

            if (registeredAlarmsChanged == null)
                return;

            try
            {
                var alarmChanges = pStates.ToAlarmChanges(nAlarmCount).ToArray();

                // Inside the queued action, the closed alarms are removed from the custom alarm
                // cache, and that removal is awaited before registered handlers receive the
                // changes.
                EnqueueAlarmEventAction("OnAlarmChangeX", async sender =>
                {
                    // Only changes whose state is Inactive count as closed. An empty id array is
                    // still passed on.
                    await Caches.CustomAlarms.RemoveClosedAlarmsAsync(alarmChanges.Where(a => a.State == RemAlarmStates.Inactive).Select(a => a.ID).ToArray()).ConfigureAwait(false);
                    registeredAlarmsChanged(alarmChanges);
                });
            }
            catch (Exception ex)
            {
                SystemLog("OnAlarmChangeX", ex);
            }
        }

        public void OnRequestedAlarmData(string bstrFilename, DateTime dFromStamp, DateTime dToStamp, int lAlarmCount, System.IntPtr pAlarms, ref string pbstrHistoricalFilenames, ref int plHistoricalAlarmIDs, ref bool pbHasNotes)
        {
        }

        /// <summary>
        /// Only event code 1 is forwarded, as an AddAlarm storage change on the alarm runtime
        /// server, with the callback's first text parameter as the file name.
        /// </summary>
        public void OnAlarmTicker(int lEvent, string bstrParam1, int lParam2)
        {
            if (m_bIsConnected && lEvent == 1)
                ForwardStorageChagedEvent("OnAlarmTicker", RemRaldeRenServers.RaldeRenMDBRuntime, RemChangeStorageAction.AddAlarm, string.Empty, bstrParam1, null);
        }

        /// <summary>
        /// Completes the pending historical alarm request whose transaction id matches. Each id is
        /// removed on first use, so a repeated or unknown id is only logged.
        /// </summary>
        public void OnRequestedAlarmData3(int transactionId, string bstrFilename, DateTime dFromStamp, DateTime dToStamp, int lAlarmCount, IntPtr pAlarms, IntPtr pbstrHistoricalFilenames, IntPtr plHistoricalAlarmIDs, IntPtr pbHasNotes)
        {
            if (!m_bIsConnected)
                return;

            AsyncRequestInfo<RemStoredAlarm[]> request;
            // TryRemove takes the request out of the dictionary, so at most one callback can
            // complete it.
            if (!alarmDataRequests.TryRemove(transactionId, out request))
            {
                SystemLog($"OnRequestedAlarmData3 - No corresponding data request to transaction id: {transactionId}", null);
                return;
            }

            try
            {
                // Zero alarms completes the request with null, not with an empty array.
                if (lAlarmCount == 0)
                {
                    request.Completion.TrySetResult(null);
                    return;
                }

                // The text parameter lookup uses the locale the request was made with, so resolved
                // parameter values match the caller's language.
                var cache = new TextParameterCollection(this, request.Lcid);

                // Four parallel arrays share one index: the alarm record, its history file name,
                // its historical id and its has-notes flag.
                var alarms = ComHelper<ALARM_TRANSFER_3>.PtrToArray(pAlarms, lAlarmCount);
                var strHistoricalfilenames = ComHelper<string>.PtrToArray(pbstrHistoricalFilenames, lAlarmCount);
                var lHistoricalAlarmIDs = ComHelper<int>.PtrToArray(plHistoricalAlarmIDs, lAlarmCount);
                var bHasNotes = ComHelper<bool>.PtrToArray(pbHasNotes, lAlarmCount);


                var customAlarms = new RemStoredAlarm[lAlarmCount];
                for (int alarm = 0; alarm < lAlarmCount; alarm++)
                {
                    // Stored values are gathered per alarm in this collection. Its async setters
                    // are waited on synchronously, because this callback returns void.
                    var paramValues = new RemParameterValueCollection((ILocalizationValuesService)null);

                    if (!string.IsNullOrEmpty(alarms[alarm].bstrParam1))
                    {
                        // Param1 may carry a text id with stored values. When it splits, the
                        // resolved parameter is stored; otherwise the raw string is kept.
                        var param1 = StoredTextData.SplitParametersFromTextId(alarms[alarm].bstrParam1,
                            (textID, storedValues) => cache.GetParameterValues(textID, storedValues));

                        if (param1 != null)
                        {
                            paramValues.SetParam1ValueAsync(param1).Wait();
                        }
                        else
                        {
                            paramValues.SetParam1ValueAsync(alarms[alarm].bstrParam1).Wait();
                        }
                    }

                    // Param2 is stored for every alarm, even when param1 is empty.
                    paramValues.SetParam2ValueAsync(alarms[alarm].lParam2).Wait();

                    paramValues.AddStoredParameterValues(alarms[alarm].vCustomParams);

                    // The message text is handled the same way: a split result becomes the
                    // localizable key and its values merge into the collection, and otherwise the
                    // raw text is stored as the text parameter.
                    var text = StoredTextData.SplitParametersFromTextId(alarms[alarm].bstrMsgText,
                        (textID, storedValues) => cache.GetParameterValues(textID, storedValues));

                    string localizableText = null;
                    if (text != null)
                    {
                        localizableText = text.FullTextKey;
                        if (text.ParameterValues != null)
                            paramValues.AddOrUpdateRange(text.ParameterValues);
                    }
                    else
                        paramValues.SetTextParameterValueAsync(alarms[alarm].bstrMsgText).Wait();

                    // The name is "$" followed by the alarm number, so alarm 17 becomes "$17". A
                    // null user or machine becomes an empty string.
                    customAlarms[alarm] = new RemStoredAlarm
                    {
                        HasNotes = bHasNotes[alarm],
                        Storage = new RemStorage
                        {
                            Name = strHistoricalfilenames[alarm],
                            StorageHandlerName = string.Empty,
                            ServerName = RemRaldeRenServers.RaldeRenMDBRuntime.ToString()
                        },
                        HistoricalID = lHistoricalAlarmIDs[alarm],
                        Name = "$" + alarms[alarm].lAlarmNo.ToString(),
                        ActivationTime = alarms[alarm].dArrivalTime,
                        DeactivationTime = alarms[alarm].dLeftTime,
                        AcknowledgeTime = alarms[alarm].dAckTime,
                        ClassName = FindAlarmClass(alarms[alarm].lClassID),
                        GroupFullName = GroupIdToFullName(alarms[alarm].lGroup),
                        ActivationCounter = alarms[alarm].lOccur,
                        Priority = alarms[alarm].lPriority,
                        State = IntPtrExtensions.KernelState2AlarmState(alarms[alarm].AMState),
                        LocalizableText = localizableText,
                        User = alarms[alarm].bstrUser ?? String.Empty,
                        Machine = alarms[alarm].bstrMachine ?? String.Empty,
                        StoredParameterValues = paramValues.ToArray()
                    };
                }
                // Results go back through the awaiting task, not through a return value.
                request.Completion.TrySetResult(customAlarms);
            }
            catch (Exception ex)
            {
                SystemLog("OnRequestedAlarmData2", ex);
                // A failure while building any alarm faults the whole request, so no partial
                // result is delivered.
                request.Completion.TrySetException(ex);
            }
        }

        public void OnRequestedAlarmData(string bstrFilename, DateTime dFromStamp, DateTime dToStamp, int lAlarmCount, System.IntPtr pAlarms, System.IntPtr pbstrHistoricalFilenames, System.IntPtr plHistoricalAlarmIDs, System.IntPtr pbHasNotes)
        {
        }

        public void OnRequestedAlarmData2(int lTransactionID, string bstrFilename, DateTime dFromStamp, DateTime dToStamp, int lAlarmCount, System.IntPtr pAlarms, System.IntPtr pbstrHistoricalFilenames, System.IntPtr plHistoricalAlarmIDs, System.IntPtr pbstrUsers, System.IntPtr pbstrMachines, System.IntPtr pbHasNotes)
        {
        }

        public void OnNewAlarmX(int nAlarmCount, System.IntPtr pAlarms)
        {
        }

        public void OnAlarmChangeX(int nAlarmCount, System.IntPtr pStates)
        {
        }

        /// <summary>
        /// Builds storage-changed arguments stamped with the current client's user and machine, and
        /// queues the StorageChanged event.
        /// </summary>
        private void ForwardStorageChagedEvent(string callbackName, RemRaldeRenServers server, RemChangeStorageAction action, string fileManager, string fileName, string directory)
        {
            (string currentUser, string machineName) info;
            // User and machine are read together under the lock, so both values come from the same
            // clientInfo state.
            lock (clientInfoLock)
            {
                info = (clientInfo.CurrentUser, clientInfo.MachineName);
            }

            // An empty or null directory leaves Url null. Any other value goes to the Uri
            // constructor, which throws on a string that is not a valid URI.
            var args = new RemStorageChangedEventArgs
            {
                Action = action,
                ServerName = server.ToString(),
                StorageHandlerName = fileManager,
                UserName = info.currentUser,
                MachineName = info.machineName,
                Current = new RemContextInfo
                {
                    Name = fileName,
                    Url = String.IsNullOrEmpty(directory) ? null : new Uri(directory)
                }
            };

            // The arguments are built now, but the event is raised later from the event queue,
            // with the sender that queue supplies.
            EnqueueEventAction(callbackName, sender => StorageChanged?.Invoke(sender, args));
        }

        #region LogEvents
        /// <summary>
        /// Fills the logging category cache from the server once. If another client has already
        /// created the cache, only this instance's change handlers are attached.
        /// </summary>
        private void InitLogClient()
        {
            if (m_LogConfig == null)
                return;

            // When the cache already exists, handlers for every category's event cache and for the
            // category cache are attached, and the server is not queried.
            if (Caches.LoggingCategories.Created)
            {
                foreach (var cat in Caches.LoggingCategories)
                    AddLogEventsEventHandler(cat.Events);

                AddLogCatsEventHandler(Caches.LoggingCategories);
                return;
            }

            try
            {
                // A filter built from a null array is passed with a count of 0, so the state query
                // below asks about the category itself.
                IntPtr logEvtStates, pFilter = ComHelper<int>.ArrayToPtr(null), logCatIDs, logCatStrs, restEvtCounts;
                int logCatCount = m_LogConfig.EnumCategories(out logCatIDs, out logCatStrs, out restEvtCounts);
                if (logCatCount <= 0)
                    return;

                var catIDs = ComHelper<int>.PtrToArrayFree(logCatIDs, logCatCount);
                var catStrs = ComHelper<string>.PtrToArrayFree(logCatStrs, logCatCount);
                var eventCounts = ComHelper<int>.PtrToArrayFree(restEvtCounts, logCatCount);

                for (int nIdx = 0; nIdx < logCatCount; nIdx++)
                {
                    var cat = new LogCategory(catIDs[nIdx], catStrs[nIdx], eventCounts[nIdx]);
                    // Queries the category's own logging state. The first returned flag becomes
                    // Enabled, and no flags at all means disabled.
                    int ret = m_Logging.LogState((uint)m_LoggingCookie, catIDs[nIdx], 0, pFilter, out logEvtStates);
                    var evtStates = ComHelper<bool>.PtrToArrayFree(logEvtStates, ret);
                    cat.LoggingCategory.Enabled = ret >= 1 ? evtStates[0] : false;

                    IntPtr logEvtIDs, logEvtStrs, logEvtNos;
                    // Enumerates the category's events, giving parallel arrays of ids, names and
                    // numbers.
                    int evtCount = m_LogConfig.EnumEvents(catIDs[nIdx], out logEvtIDs, out logEvtStrs, out logEvtNos);
                    if (evtCount > 0)
                    {
                        // The event id buffer is passed as the filter while it is still native,
                        // before PtrToArrayFree copies and frees it two lines below.
                        ret = m_Logging.LogState((uint)m_LoggingCookie, catIDs[nIdx], evtCount, logEvtIDs, out logEvtStates);
                        var evtIDs = ComHelper<int>.PtrToArrayFree(logEvtIDs, evtCount);
                        var evtStrs = ComHelper<string>.PtrToArrayFree(logEvtStrs, evtCount);
                        var evtnos = ComHelper<int>.PtrToArrayFree(logEvtNos, evtCount);
                        evtStates = ComHelper<bool>.PtrToArrayFree(logEvtStates, ret);

                        for (int nIdx2 = 0; nIdx2 < evtCount; nIdx2++)
                        {
                            var evt = new LogEvent(evtIDs[nIdx2], evtStrs[nIdx2], evtnos[nIdx2]);
                            evt.Event.Enabled = evtStates[nIdx2];

                            // Events are added under this client's id, and this client's handlers
                            // are attached only after the event cache is filled.
                            cat.Events.Add(ClientIdText, evt);
                        }
                    }

                    AddLogEventsEventHandler(cat.Events);
                    // The category enters the shared cache only once its events and state are
                    // complete.
                    Caches.LoggingCategories.Add(ClientIdText, cat);
                }

                // Category handlers are attached after the loop. This client therefore does not
                // receive notifications for the categories it loaded itself.
                AddLogCatsEventHandler(Caches.LoggingCategories);
            }
            catch (COMException e)
            {
                // A COM error with this one HRESULT is swallowed without logging, while any other
                // COM error is logged.
                if (e.ErrorCode != unchecked((int)0x8000000A))
                    SystemLog(nameof(InitLogClient), e);
            }
            catch (Exception ex)
            {
                SystemLog(nameof(InitLogClient), ex);
            }
        }

        /// <summary>
        /// These subscribe and unsubscribe pairs must stay symmetrical, so that ExitLogClient
        /// removes exactly what InitLogClient and the data-added handler attach.
        /// </summary>
        private void AddLogCatsEventHandler(IDataCacheEvents<LogCategory> catsCache)
        {
            catsCache.DataAdded += this.LogCategory_DataAdded;
            catsCache.DataChanged += this.LogCategory_DataChanged;
            catsCache.DataRemoved += this.LogCategory_DataRemoved;
        }

        private void RemoveLogCatsEventHandler(IDataCacheEvents<LogCategory> catsCache)
        {
            catsCache.DataAdded -= this.LogCategory_DataAdded;
            catsCache.DataChanged -= this.LogCategory_DataChanged;
            catsCache.DataRemoved -= this.LogCategory_DataRemoved;
        }

        /// <summary>
        /// Event caches raise four notifications. DataChanges carries a batch of events, the others
        /// a single event.
        /// </summary>
        private void AddLogEventsEventHandler(IDataCacheEvents<LogEvent> eventsCache)
        {
            eventsCache.DataAdded += this.Events_DataAdded;
            eventsCache.DataChanges += this.Events_DataChanges;
            eventsCache.DataChanged += this.Events_DataChanged;
            eventsCache.DataRemoved += this.Events_DataRemoved;
        }

        private void RemoveLogEventsEventHandler(IDataCacheEvents<LogEvent> eventsCache)
        {
            eventsCache.DataAdded -= this.Events_DataAdded;
            eventsCache.DataChanges -= this.Events_DataChanges;
            eventsCache.DataChanged -= this.Events_DataChanged;
            eventsCache.DataRemoved -= this.Events_DataRemoved;
        }

        /// <summary>
        /// A removed category also has its event cache unhooked, so that cache raises no further
        /// notifications to this instance.
        /// </summary>
        private void LogCategory_DataRemoved(object sender, DataCacheEventArgs<LogCategory> e)
        {
            RemoveLogEventsEventHandler(e.Value.Events);
            OnLoggingCategoriesModified(e.ModifiedBy, RemItemModifiedCause.Removed, e.Value.LoggingCategory);
        }

        /// <summary>
        /// Newly added categories get event handlers, so later event edits in them are reported
        /// too.
        /// </summary>
        private void LogCategory_DataAdded(object sender, DataCacheEventArgs<LogCategory> e)
        {
            AddLogEventsEventHandler(e.Value.Events);
            OnLoggingCategoriesModified(e.ModifiedBy, RemItemModifiedCause.Added, e.Value.LoggingCategory);
        }

        private void LogCategory_DataChanged(object sender, DataCacheEventArgs<LogCategory> e)
        {
            OnLoggingCategoriesModified(e.ModifiedBy, RemItemModifiedCause.Changed, e.Value.LoggingCategory);
        }

        /// <summary>
        /// The category name comes from the sender when it is a LogEventDataCache, and is null
        /// otherwise.
        /// </summary>
        private void Events_DataChanges(object sender, DataCacheEventArgs<LogEvent[]> e)
        {
            var evtCache = sender as LogEventDataCache;
            OnLoggingEventsModified(e.ModifiedBy, RemItemModifiedCause.Changed, evtCache?.CategoryName, e.Value.Select(evt => evt.Event).ToArray());
        }

        private void Events_DataRemoved(object sender, DataCacheEventArgs<LogEvent> e)
        {
            var evtCache = sender as LogEventDataCache;
            OnLoggingEventsModified(e.ModifiedBy, RemItemModifiedCause.Removed, evtCache?.CategoryName, new[] { e.Value.Event});
        }

        private void Events_DataChanged(object sender, DataCacheEventArgs<LogEvent> e)
        {
            var evtCache = sender as LogEventDataCache;
            OnLoggingEventsModified(e.ModifiedBy, RemItemModifiedCause.Changed, evtCache?.CategoryName, new[] { e.Value.Event});
        }

        private void Events_DataAdded(object sender, DataCacheEventArgs<LogEvent> e)
        {
            var evtCache = sender as LogEventDataCache;
            OnLoggingEventsModified(e.ModifiedBy, RemItemModifiedCause.Added, evtCache?.CategoryName, new[] { e.Value.Event});
        }

        /// <summary>
        /// Detaches handlers from every cached category's events and from the category cache. The
        /// cache contents themselves stay in place.
        /// </summary>
        private void ExitLogClient()
        {
            foreach (LogCategory cat in Caches.LoggingCategories)
                RemoveLogEventsEventHandler(cat.Events);

            RemoveLogCatsEventHandler(Caches.LoggingCategories);
        }

        /// <summary>
        /// Creates the category on the server, applies its enabled state, and then records it in
        /// the shared cache under this client's id.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool AddCategory(RemLoggingCategoryDefinition logCategory)
        {
            if (m_LogConfig == null)
                return false;

            try
            {
                string strName = logCategory.LocalizableName;
                // GetTextID returns the text id for the localizable name and may rewrite the name,
                // which is stored back onto the definition before caching.
                int nID = 0, nTextID = GetTextID(strName, out strName);
                m_LogConfig.AddCategory(logCategory.FullName, nTextID, ref nID);
                // The server reports the new category id through the ref parameter. 0 means it was
                // not created, and nothing is cached.
                if (nID == 0)
                    return false;

                // A null event list switches logging for the category as a whole.
                SetLogstates(logCategory.Enabled, nID, null);
                logCategory.LocalizableName = strName;

                Caches.LoggingCategories.Add(ClientIdText, new LogCategory(nID, logCategory));
                return nID != 0;
            }
            catch (Exception ex)
            {
                CheckServer("AddCategory", ex);
            }
            return false;
        }


        /// <summary>
        /// Registers each event under an existing cached category, then switches the new events on
        /// or off in at most two server calls.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool AddEvent(RemLoggingEvent[] loggingEvents, string categoryFullName)
        {
            if (m_LogConfig == null)
                return false;

            // Returns false at once for an unknown category name, and no events are created.
            if (!Caches.LoggingCategories.TryGetValue(categoryFullName, out var cat))
                return false;

            var evtActivates = new List<int>(loggingEvents.Length);
            var evtDeactivates = new List<int>(loggingEvents.Length);

            try
            {
                foreach (var evt in loggingEvents)
                {
                    int evtId = 0;

                    string strName = evt.LocalizableName;
                    int nTextID = GetTextID(strName, out strName);
                    evt.LocalizableName = strName;

                    // Events the server rejects (id 0) are skipped without failing the call.
                    m_LogConfig.AddEvent(cat.Id, evt.Name, nTextID, ref evtId);
                    if (evtId != 0)
                    {
                        if (evt.Enabled)
                            evtActivates.Add(evtId);
                        else
                            evtDeactivates.Add(evtId);

                        cat.Events.Add(ClientIdText, new LogEvent(evtId, evt));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop and returns false. Events already added stay cached,
                // but their states are not switched.
                this.CheckServer("AddEvent", ex);
                return false;
            }

            // Enabled and disabled ids were collected separately because each StartStopLog call
            // applies one state to a whole list.
            if (evtActivates.IsNotNullOrEmpty())
                SetLogstates(true, cat.Id, evtActivates.ToArray());

            if (evtDeactivates.IsNotNullOrEmpty())
                SetLogstates(false, cat.Id, evtDeactivates.ToArray());

            return true;
        }

        /// <summary>
        /// Switches logging for a category, or only for the listed event ids, using this client's
        /// logging cookie. Returns false for category id 0 or a missing logging object.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool SetLogstates(bool bEnable, int nCatID, int[] nEvents)
        {
            if (m_Logging == null)
                return false;

            try
            {
                if (nCatID == 0)
                    return false;

                // A null event array gives a count of 0, which applies the state to the whole
                // category.
                int nCount = nEvents != null ? nEvents.Length : 0;
                IntPtr pFilter = ComHelper<int>.ArrayToPtr(nEvents);
                m_Logging.StartStopLog((uint)m_LoggingCookie, nCatID, nCount, pFilter, bEnable);

                // The native filter built for the call is freed afterwards with the same count.
                ComHelper<int>.FreeArray(pFilter, nCount);
                return true;
            }
            catch (Exception ex)
            {
                CheckServer("SetLogstates", ex);
            }
            return false;
        }

        /// <summary>
        /// Each activation names either specific events or, with null event names, a whole
        /// category. Every entry is applied even after a failure, and the result is true only if
        /// all of them succeeded.
        /// </summary>
        public bool ChangeLogActivations(RemLogActivation[] logActivations)
        {
            var retVal = true;
            foreach (var activation in logActivations)
            {
                retVal &= activation.EventNames != null
                              ? ChangeLogEventsActivation(activation.CategoryFullName, activation.EventNames, activation.Enabled)
                              : ChangeLogCategoryActivation(activation.CategoryFullName, activation.Enabled);
            }

            return retVal;
        }

        /// <summary>
        /// The name is turned into an id first. An id of 0 makes SetLogstates return false.
        /// </summary>
        public bool ChangeLogCategoryActivation(string categoryFullName, bool enabled)
            => SetLogstates(enabled, this.Category2ID(categoryFullName), null);

        /// <summary>
        /// Unlike the category-wide switch, this path needs the category in the local cache and
        /// returns false when it is not there.
        /// </summary>
        public bool ChangeLogEventsActivation(string categoryFullName, string[] eventNames, bool enabled)
        {
            if (!Caches.LoggingCategories.TryGetValue(categoryFullName, out var cat))
                return false;

            // Names not found in the category are left out; if none match, nothing is switched.
            // An empty name list still switches the whole category.
            var evtIds = SelectIdsFrom(eventNames, cat.Events).ToArray();
            if (evtIds.Length == 0 && eventNames.Length != 0)
                return true;
            return SetLogstates(enabled, cat.Id, evtIds);
        }

        /// <summary>
        /// Lazily maps event names to their cached ids, in input order, and skips names the cache
        /// does not contain.
        /// </summary>
        private static IEnumerable<int> SelectIdsFrom(IEnumerable<string> list, DataCache<LogEvent, int> evntCache)
        {
            foreach (var evtName in list)
            {
                if (evntCache.TryGetId(evtName, out int id))
                    yield return id;
            }
        }
        #endregion
    }
}
