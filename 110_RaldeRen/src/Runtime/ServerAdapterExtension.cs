/*
 * Exposes the runtime's file storage and variable access by turning each request into calls on a
 * communicator object. Every storage method passes ConvertFromFileManagerAsync a lambda that
 * receives the communicator and the recognised server and branches three ways: alarm server, trend
 * server or log server. Any other server raises NotSupportedException. Variable methods wrap
 * communicator calls in TaskFromCommunicatorResult, InvokeInCommunicator,
 * InvokeInCommunicatorAsync or SyncInvokeInCommunicator. The non-synchronous read and write
 * subscribe a completion handler, start the request, match completion events to the returned
 * cookie through the nested TicketFilter, and then complete a TaskCompletionSource. Attach, detach
 * and attach-and-read retry up to ten times with 100 ms pauses.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

using RaldeRen.Server;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;

using Debug = System.Diagnostics.Debug;
using DTraceLevel = RaldeRen.Diagnostics.DebugTraceLevel;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// RaldeRen.Runtime Server Adapter for MDB Project.
    /// </summary>
    public partial class ServerAdapter
    {
        #region Filemanagers

        #region StorageHandling
        /// <summary>
        /// Gets the storage handler configuration.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <returns></returns>
        public Task<RemStorageHandlerConfiguration> GetStorageHandlerConfigurationAsync(
            RemClientInformation clientInfo,
            string serverName,
            string fileManagerName)
        {
            // The lambda only chooses which communicator calls to make for the recognised server.
            // The returned task is whatever ConvertFromFileManagerAsync makes of the lambda's
            // result or exception, so the branches do no waiting or error translation of their
            // own.
            Task<RemStorageHandlerConfiguration> resultTask =
                ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            // Alarm and log storages report both the current file
                                            // name and its directory. The trend branch below fills
                                            // only StorageName and leaves Directory at its default
                                            // value.
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                // The name is read before the path. Both values go
                                                // into the returned configuration unchecked, so a
                                                // null or empty value from the communicator is
                                                // passed on as it is.
                                                var storageName = com.GetCurrentAlarmFile();
                                                var directoryPath = com.GetAlarmFilepath();

                                                return new RemStorageHandlerConfiguration()
                                                {
                                                    StorageName = storageName,
                                                    Directory = directoryPath,
                                                };
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // This branch is the only one that uses
                                                // fileManagerName. The current archive is requested
                                                // per file manager, and no directory is queried.
                                                var archiveName = com.GetCurrentArchiveFile(fileManagerName);

                                                return new RemStorageHandlerConfiguration()
                                                {
                                                    StorageName = archiveName
                                                };
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                // Same pattern as the alarm branch, using the log
                                                // getters for the name and the path.
                                                var storageName = com.GetCurrentLogFile();
                                                var directoryPath = com.GetLogFilepath();

                                                return new RemStorageHandlerConfiguration()
                                                {
                                                    StorageName = storageName,
                                                    Directory = directoryPath,
                                                };
                                            }
                                            else
                                            {
                                                // The exception is thrown inside the lambda, so how
                                                // the caller sees it depends on how
                                                // ConvertFromFileManagerAsync treats a failing
                                                // lambda.
                                                throw new NotSupportedException(string.Format("GetArchiveConfiguration on server '{0}'!", serverName));
                                            }
                                        });

            // The task is handed back without awaiting, so this method is not async and adds no
            // state machine of its own.
            return resultTask;
        }

        /// <summary>
        /// Sets the storage handler configuration.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public Task<bool> SetStorageHandlerConfigurationAsync(
            RemClientInformation clientInfo,
            string serverName,
            string fileManagerName,
            RemStorageHandlerConfiguration configuration)
        {
            // Applies a configuration using the same three-way split as the getter. For the alarm
            // and log servers, a null or empty Directory or StorageName leaves that part
            // unchanged.
            Task<bool> resultTask =
                ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            // ok starts as true, so a configuration with both
                                            // fields empty counts as success without calling the
                                            // communicator. For example, Directory "" with
                                            // StorageName null returns true for the alarm server.
                                            var ok = true;

                                            // The directory is always handled before the next file
                                            // name. The name step runs only while ok is still
                                            // true.
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                // AlarmFilepath
                                                if (!string.IsNullOrEmpty(configuration.Directory))
                                                {
                                                    // If SetAlarmFilepath returns false, ok becomes
                                                    // false, the name step below is skipped, and the
                                                    // branch returns false.
                                                    ok = com.SetAlarmFilepath(configuration.Directory);
                                                }

                                                // NextAlarmFile
                                                if (ok && !string.IsNullOrEmpty(configuration.StorageName))
                                                {
                                                    // Worked case: Directory "D" and StorageName "F".
                                                    // SetAlarmFilepath("D") returns true, so
                                                    // SetNextAlarmFile("F") runs and its result becomes
                                                    // the task result. Had the first call returned
                                                    // false, SetNextAlarmFile would not have been called
                                                    // at all.
                                                    ok = com.SetNextAlarmFile(configuration.StorageName);
                                                }

                                                return ok;
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // The trend branch ignores configuration.Directory
                                                // and does not test StorageName for empty. A null or
                                                // empty name is passed to the communicator as it is.
                                                var archiveName = configuration.StorageName;

                                                // The communicator's bool is returned directly, so
                                                // the result reflects this one call only.
                                                return com.SetNextArchiveFile(fileManagerName, archiveName);
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                // LogFilepath
                                                if (!string.IsNullOrEmpty(configuration.Directory))
                                                {
                                                    // Same rules as the alarm branch: an empty Directory
                                                    // skips the path call, and a false result stops the
                                                    // file name step.
                                                    ok = com.SetLogFilepath(configuration.Directory);
                                                }

                                                // NextLogFile
                                                if (ok && !string.IsNullOrEmpty(configuration.StorageName))
                                                {
                                                    ok = com.SetNextLogFile(configuration.StorageName);
                                                }

                                                // Returns true only if every call that actually ran
                                                // returned true, or if no call ran at all.
                                                return ok;
                                            }
                                            else
                                            {
                                                // Reached for any server other than the three
                                                // handled above. The message reports the serverName
                                                // that was passed in.
                                                throw new NotSupportedException(string.Format("SetArchiveConfiguration on server '{0}'!", serverName));
                                            }
                                        });

            return resultTask;
        }

        /// <summary>
        /// Gets the storage information.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Task<RemStorageInfo> GetStorageInfoAsync(
            RemClientInformation clientInfo,
            string serverName,
            string fileManagerName,
            string fileName)
        {
            // Describes the time span of one named file. When the communicator reports failure,
            // the result is null rather than an exception, so callers must check the task result
            // for null.
            Task<RemStorageInfo> resultTask =
                ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                // The bounds come back through out parameters. They
                                                // are used only when the call returns true.
                                                DateTime fileStart, fileEnd;
                                                var res = com.GetAlarmFileInfo(fileName, out fileStart, out fileEnd);

                                                // A false result discards whatever the out
                                                // parameters hold and yields null.
                                                if (res)
                                                {
                                                    // ContextName echoes the requested fileName; it is
                                                    // not a name reported back by the communicator.
                                                    return new RemStorageInfo()
                                                    {
                                                        ContextName = fileName,
                                                        TimestampFrom = fileStart,
                                                        TimestampTo = fileEnd
                                                    };
                                                }
                                                else
                                                {
                                                    return null;
                                                }
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // The trend call reports its bounds as object, so
                                                // the casts below unbox them.
                                                object fileStart, fileEnd;
                                                var res = com.GetArchiveFileInfo(
                                                                        fileManagerName,
                                                                        fileName,
                                                                        out fileStart,
                                                                        out fileEnd);

                                                // When res is true, both outs must hold boxed
                                                // DateTime values. Otherwise the casts throw
                                                // InvalidCastException, or NullReferenceException
                                                // for null, and the exception leaves the lambda.
                                                if (res)
                                                {
                                                    return new RemStorageInfo()
                                                    {
                                                        ContextName = fileName,
                                                        TimestampFrom = (DateTime)fileStart,
                                                        TimestampTo = (DateTime)fileEnd
                                                    };
                                                }
                                                else
                                                {
                                                    return null;
                                                }
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                DateTime fileStart, fileEnd;
                                                // Same shape as the alarm branch, using the log file
                                                // info call.
                                                var res = com.GetLogFileInfo(fileName, out fileStart, out fileEnd);

                                                if (res)
                                                {
                                                    return new RemStorageInfo()
                                                    {
                                                        ContextName = fileName,
                                                        TimestampFrom = fileStart,
                                                        TimestampTo = fileEnd
                                                    };
                                                }
                                                else
                                                {
                                                    return null;
                                                }
                                            }
                                            else
                                            {
                                                // Any other server value ends here, the same as in
                                                // the getters above.
                                                throw new NotSupportedException(string.Format("GetArchiveConfiguration on server '{0}'!",
                                                                                                                                            serverName));
                                            }
                                        });

            return resultTask;
        }
        #endregion

        #region HistoryHandling
        /// <summary>
        /// Gets the historical directory.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <returns></returns>
        public Task<string> GetHistoricalDirectoryAsync(RemClientInformation clientInfo,
                                                                        string serverName,
                                                                        string fileManagerName)
        {
            // The branches call the same communicator getters as GetCurrentStorageNameAsync below.
            // Both methods therefore return the current file name reported for the server.
            Task<string> resultTask =
                ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                return com.GetCurrentAlarmFile();
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // The trend branch again needs fileManagerName to
                                                // select the archive.
                                                return com.GetCurrentArchiveFile(fileManagerName);
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                return com.GetCurrentLogFile();
                                            }
                                            else
                                            {
                                                throw new NotSupportedException(string.Format("GetArchiveConfiguration on server '{0}'!",
                                                                                                                                            serverName));
                                            }
                                        });

            return resultTask;
        }

        /// <summary>
        /// Changes the historical directory.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <param name="newDirectory"></param>
        /// <returns></returns>
        public Task<RemChangeDirectorySuccess> ChangeHistoricalDirectoryAsync(RemClientInformation clientInfo,
                                                                                            string serverName,
                                                                                            string fileManagerName,
                                                                                            string newDirectory)
        {
            // Changes the storage location and turns each communicator bool into
            // RemChangeDirectorySuccess. This method only produces Succeeded or Failed.
            Task<RemChangeDirectorySuccess> resultTask =
                ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                // true maps to Succeeded and false maps to Failed.
                                                // Exceptions from the call are not mapped and leave
                                                // the lambda.
                                                return com.SetAlarmFilepath(newDirectory)
                                                                ? RemChangeDirectorySuccess.Succeeded
                                                                : RemChangeDirectorySuccess.Failed;
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // Unlike SetStorageHandlerConfigurationAsync, whose
                                                // trend branch ignores Directory, this trend branch
                                                // does set a path. It calls SetArchivePath for the
                                                // given file manager.
                                                return com.SetArchivePath(fileManagerName, newDirectory)
                                                                ? RemChangeDirectorySuccess.Succeeded
                                                                : RemChangeDirectorySuccess.Failed;
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                // The log server uses SetLogFilepath, the same call
                                                // the configuration setter uses for a non-empty
                                                // Directory.
                                                return com.SetLogFilepath(newDirectory)
                                                                ? RemChangeDirectorySuccess.Succeeded
                                                                : RemChangeDirectorySuccess.Failed;
                                            }
                                            else
                                            {
                                                // Other servers end here, so the task never
                                                // completes with a result for them.
                                                throw new NotSupportedException(string.Format("SetArchiveConfiguration on server '{0}'!",
                                                                                                                                            serverName));
                                            }
                                        });

            return resultTask;
        }

        /// <summary>
        /// Handles the storage Archive File Changed.
        /// </summary>
        public event EventHandler<RemStorageChangedEventArgs> StorageChanged;
        #endregion

        #region historicalValueHandling

        /// <summary>
        /// Gets the name of the current storage.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <returns></returns>
        public Task<string> GetCurrentStorageNameAsync(RemClientInformation clientInfo,
                                                                            string serverName,
                                                                            string fileManagerName)
        {
            // Reads the name of the storage currently in use, chosen per server in the same way as
            // the other storage methods.
            Task<string> resultTask =
            ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                return com.GetCurrentAlarmFile();
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                return com.GetCurrentArchiveFile(fileManagerName);
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                return com.GetCurrentLogFile();
                                            }
                                            else
                                            {
                                                throw new NotSupportedException(string.Format("GetArchiveConfiguration on server '{0}'!",
                                                                                                                                            serverName));
                                            }
                                        });

            return resultTask;
        }

        /// <summary>
        /// Starts the new storage.
        /// </summary>
        /// <param name="clientInfo"></param>
        /// <param name="serverName"></param>
        /// <param name="fileManagerName"></param>
        /// <param name="fileName"></param>
        /// <param name="historicalFileName"></param>
        /// <returns></returns>
        public Task<RemStartNewStorageSuccess> StartNewStorageAsync(RemClientInformation clientInfo,
                                                                                    string serverName,
                                                                                    string fileManagerName,
                                                                                    string fileName,
                                                                                    string historicalFileName)
        {
            // Starts a new storage by naming the next file. The bool from the communicator is
            // mapped to RemStartNewStorageSuccess.
            Task<RemStartNewStorageSuccess> resultTask =
            ConvertFromFileManagerAsync(clientInfo,
                                        serverName,
                                        (com, knownServer) =>
                                        {
                                            if (knownServer == RemRaldeRenServers.AlarmServer)
                                            {
                                                // fileName is passed without an empty check. true
                                                // maps to Succeeded and false maps to Failed.
                                                return com.SetNextAlarmFile(fileName)
                                                                ? RemStartNewStorageSuccess.Succeeded
                                                                : RemStartNewStorageSuccess.Failed;
                                            }
                                            else if (knownServer == RemRaldeRenServers.TrendServer)
                                            {
                                                // For the trend server, the next archive is set per
                                                // file manager.
                                                return com.SetNextArchiveFile(fileManagerName, fileName)
                                                                ? RemStartNewStorageSuccess.Succeeded
                                                                : RemStartNewStorageSuccess.Failed;
                                            }
                                            else if (knownServer == RemRaldeRenServers.RaldeRenLog)
                                            {
                                                return com.SetNextLogFile(fileName)
                                                                ? RemStartNewStorageSuccess.Succeeded
                                                                : RemStartNewStorageSuccess.Failed;
                                            }
                                            else
                                            {
                                                throw new NotSupportedException(string.Format("SetArchiveConfiguration on server '{0}'!",
                                                                                                                                            serverName));
                                            }
                                        });

            return resultTask;
        }
        #endregion
        #endregion

        #region Variable values
        /// <summary>
        /// Reads the variable values asynchronous.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <param name="bAvoidCache">if set to <c>true</c> [b avoid cache].</param>
        /// <param name="readSyncFromDevice">if set to <c>true</c> [read synchronic from device].</param>
        /// <returns></returns>
        public Task<RemReadVariableValuesResult> ReadVariableValuesAsync(
            RemClientInformation clientInfo,
            uint[] variableHandles,
            bool bAvoidCache,
            bool readSyncFromDevice)
        {
            // readSyncFromDevice chooses between one synchronous communicator read and an
            // asynchronous request that completes through AsyncReadEvent. bAvoidCache is passed on
            // in both paths.
            if (readSyncFromDevice)
            {
                return InvokeInCommunicatorAsync(
                                        clientInfo,
                                        (com) =>
                                        {
                                            // The synchronous path returns SyncReadItems' result
                                            // object directly, with no further mapping.
                                            return com.SyncReadItems(variableHandles, bAvoidCache);
                                        });
            }
            else
            {
                // In this path the lambda itself returns a task. That task is either the pending
                // completion task or an already finished failure.
                return InvokeInCommunicator(
                                    clientInfo,
                                    (com) =>
                                    {
                                        // TrySetResult is called from the event handler, so it
                                        // runs on whichever thread raises AsyncReadEvent.
                                        var completionSource = new TaskCompletionSource<RemReadVariableValuesResult>(
                                            TaskCreationOptions.RunContinuationsAsynchronously /* Otherwise we may end up by completing the task too long within the native OPC thread */
                                                                                              );
                                        // A new filter is created for every request, so each call
                                        // keeps its own held events. The ticket is read from each
                                        // event's Ticket property.
                                        var ticketFilter = new TicketFilter<RemAsyncReadEventArgs>(args => args.Ticket);
                                        // The handler is declared as null first so that the lambda
                                        // assigned next can refer to itself when it unsubscribes.
                                        EventHandler<RemAsyncReadEventArgs> eventHander = null;
                                        eventHander = (o, args) =>
                                        {
                                            // Events that belong to other requests are ignored
                                            // here. Events that arrive before the cookie is known
                                            // are also ignored here and come back later through
                                            // SetTicket.
                                            if (!ticketFilter.IsForRequest(args)) return;
                                            // The handler unsubscribes on the first matching
                                            // event. Later read completions for other requests
                                            // then no longer pass through this filter.
                                            com.AsyncReadEvent -= eventHander;
                                            // TrySetResult is used instead of SetResult. If two
                                            // matching events reach this point, for example one
                                            // held early and one live, the second is ignored
                                            // instead of throwing.
                                            completionSource.TrySetResult(
                                                new RemReadVariableValuesResult()
                                                {
                                                    Succeeded = args.Success,
                                                    VariableValues = args.VariableValues
                                                }
                                                                         );
                                        };
                                        // The handler is subscribed before AsyncRead is called, so
                                        // a completion raised before AsyncRead returns is not
                                        // lost. If that happens, the event is held until the
                                        // cookie is assigned and then checked against it.
                                        com.AsyncReadEvent += eventHander;
                                        // The cookie returned by AsyncRead is the ticket that
                                        // completion events carry. A value of 0 is treated as a
                                        // failed start below.
                                        int progressCookie = com.AsyncRead(variableHandles, bAvoidCache);
                                        // Held events that carry this cookie are replayed through
                                        // the same handler. Because the ticket is now known,
                                        // IsForRequest accepts them. The first one completes the
                                        // task, possibly before the task is even returned.
                                        foreach (var e in ticketFilter.SetTicket(progressCookie)) eventHander(com, e);
                                        // Example: with cookie 17, the caller gets
                                        // completionSource.Task, which finishes when an event with
                                        // Ticket 17 arrives.
                                        if (progressCookie != 0)
                                            return completionSource.Task;
                                        else
                                        { // Error
                                            // For cookie 0, an already completed task is returned
                                            // with Succeeded set to false and VariableValues left
                                            // null. completionSource is not used in that case.
                                            return Task.FromResult(
                                                new RemReadVariableValuesResult()
                                                {
                                                    Succeeded = false
                                                }
                                                                  );
                                        }

                                    }
                                    );

            }
        }

        /// <summary>
        /// Writes the variable values.
        /// </summary>
        /// <param name="clientInfo">client information</param>
        /// <param name="valueHandles">value handles</param>
        /// <param name="readSyncFromDevice">synchronous write to device</param>
        /// <returns></returns>
        public Task<RemWriteVariableValuesResult> WriteVariableValuesAsync(
            RemClientInformation clientInfo,
            RemValueHandle[] valueHandles,
            bool readSyncFromDevice)

        {
            // Same split as in the read method: a synchronous write through SyncWrite, or an
            // asynchronous write completed through AsyncWriteEvent.
            if (readSyncFromDevice)
            {
                return TaskFromCommunicatorResult(
                                    clientInfo,
                                    (com) =>
                                    {
                                        // Splits valueHandles into two parallel arrays with
                                        // matching indexes, because SyncWrite takes handles and
                                        // values separately. For example, [{5,"a"},{9,3}] gives
                                        // handles [5,9] and values ["a",3].
                                        var variableHandles = new uint[valueHandles.Length];
                                        var vals = new object[valueHandles.Length];
                                        for (int idx = 0; idx < valueHandles.Length; idx++)
                                        {
                                            variableHandles[idx] = valueHandles[idx].VariableHandle;
                                            vals[idx] = valueHandles[idx].Value;
                                        }
                                        int[] errorHandles = null;
                                        // success is the overall outcome. errorHandles carries one
                                        // code per item.
                                        bool success = com.SyncWrite(variableHandles, vals, out errorHandles);

                                        // ErrorCodes has the same length as the input, so entry i
                                        // belongs to valueHandles[i].
                                        var result = new RemWriteVariableValuesResult()
                                        {
                                            Succeeded = success,
                                            ErrorCodes = new RemVariableErrorCode[valueHandles.Length]
                                        };

                                        for (int idx = 0; idx < valueHandles.Length; idx++)
                                        {
                                            // Each code is converted with fromRead: false and
                                            // paired with its handle. The loop reads
                                            // errorHandles[idx] for every input index, so
                                            // SyncWrite must return an array at least as long as
                                            // the input.
                                            result.ErrorCodes[idx] = new RemVariableErrorCode()
                                            {
                                                ErrorCode = errorHandles[idx].ToVariableValueErrorCode(fromRead: false),
                                                VariableHandle = variableHandles[idx]
                                            };
                                        }
                                        return result;
                                    }
                                    );
            }
            else
            {
                return InvokeInCommunicator(
                                    clientInfo,
                                    (com) =>
                                    {
                                        // Continuations are queued rather than run inline, as in
                                        // the read path. The result is set with TrySetResult from
                                        // the write event handler.
                                        var completionSource = new TaskCompletionSource<RemWriteVariableValuesResult>(
                                            TaskCreationOptions.RunContinuationsAsynchronously /* Otherwise we may end up by completing the task too long within the native OPC thread */
                                                                                              );
                                        // This filter is separate and per request, keyed on the
                                        // Ticket property of the write event arguments.
                                        var ticketFilter = new TicketFilter<RemAsyncWriteEventArgs>(args => args.Ticket);
                                        EventHandler<RemAsyncWriteEventArgs> eventHander = null;
                                        // The handler mirrors the read handler: it filters by
                                        // ticket, unsubscribes on the first match and completes
                                        // the task.
                                        eventHander = (o, args) =>
                                        {
                                            if (!ticketFilter.IsForRequest(args)) return;
                                            com.AsyncWriteEvent -= eventHander;
                                            // The event's ErrorHandles are used unchanged as the
                                            // result's ErrorCodes. No fromRead conversion is
                                            // applied in this path.
                                            completionSource.TrySetResult(
                                                new RemWriteVariableValuesResult()
                                                {
                                                    Succeeded = args.Success,
                                                    ErrorCodes = args.ErrorHandles
                                                }
                                                                         );
                                        };
                                        // Subscribing before AsyncWrite means a completion raised
                                        // during the call is still delivered. A ticket that
                                        // arrives before the cookie is assigned is held and
                                        // checked once the cookie is known.
                                        com.AsyncWriteEvent += eventHander;
                                        // The handle and value arrays are built after the handler
                                        // is subscribed and before AsyncWrite is called, using the
                                        // same split as the synchronous path.
                                        var variableHandles = new uint[valueHandles.Length];
                                        var vals = new object[valueHandles.Length];
                                        for (int idx = 0; idx < valueHandles.Length; idx++)
                                        {
                                            variableHandles[idx] = valueHandles[idx].VariableHandle;
                                            vals[idx] = valueHandles[idx].Value;
                                        }
                                        // A cookie of 0 means the write did not start. Any other
                                        // value is the ticket that the write events carry.
                                        int progressCookie = com.AsyncWrite(variableHandles, vals);
                                        // Held write events that carry the cookie are replayed now
                                        // that the ticket is set. The first one completes the
                                        // task.
                                        foreach (var e in ticketFilter.SetTicket(progressCookie)) eventHander(com, e);
                                        if (progressCookie != 0)
                                            return completionSource.Task;
                                        else
                                        { // Error
                                            // For cookie 0, a finished task is returned with
                                            // Succeeded set to false and ErrorCodes left null.
                                            return Task.FromResult(
                                                new RemWriteVariableValuesResult()
                                                {
                                                    Succeeded = false
                                                }
                                                                  );
                                        }

                                    }
                                    );
            }
        }

        /// <summary>
        /// Registers the variable values change handler.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="registeredValuesChanged">The registered values changed.</param>
        public void RegisterVariableValuesChangeHandler(RemClientInformation clientInfo,
            Action<RemVariableValueChange[]> registeredValuesChanged)
        {
            // Traces at Debug level in the KernelFunctions group before the handler is assigned.
            TraceSource.WriteLine(DTraceLevel.Debug, RuntimeAdapterTraceGroups.KernelFunctions,
                "RegisterValuesChangeHandler");

            // SyncInvokeInCommunicator runs the assignment. The lambda's value is the assigned
            // delegate, which this method discards.
            SyncInvokeInCommunicator(
                clientInfo,
                (com) =>
                {
                    // This is a plain assignment, not +=. The communicator's
                    // RegisteredValuesChanged is set to this delegate in place of whatever it held
                    // before.
                    return com.RegisteredValuesChanged = registeredValuesChanged;
                });
        }

        /// <summary>
        /// Unregisters the variable values change handler. 
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        public void UnregisterVariableValuesChangeHandler(RemClientInformation clientInfo)
        {
            TraceSource.WriteLine(DTraceLevel.Debug, RuntimeAdapterTraceGroups.KernelFunctions,
                "UnregisterValuesChangeHandler");

            SyncInvokeInCommunicator(
                clientInfo,
                (com) =>
                {
                    // Unregistering assigns null. There is no per-handler removal, so whatever
                    // delegate is currently set is cleared.
                    return com.RegisteredValuesChanged = null;
                });
        }

        /// <summary>
        /// Attaches to variables.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <returns></returns>
        public Task<RemAttachResult> AttachVariablesAsync(
                                            RemClientInformation clientInfo,
                                            uint[] variableHandles)
        {
            // Checks in the handles. On failure, up to ten attempts are made before a failure
            // result is returned.
            return TaskFromCommunicatorResult(
                                            clientInfo,
                                            (com) =>
                                            {
                                                // A successful attempt returns at once. Worst case:
                                                // ten attempts that throw, each followed by a 100 ms
                                                // sleep, which adds about one second of sleeping
                                                // before the failure result.
                                                for (int retry = 0; retry < 10; retry++)
                                                {
                                                    try
                                                    {
                                                        // Only an exception leads to a retry. A call that
                                                        // returns false is reported at once with Succeeded
                                                        // set to false.
                                                        bool success = com.CheckIn(variableHandles, out int[] ErrorHandles);


                                                        var result = new RemAttachResult()
                                                        {
                                                            Succeeded = success,
                                                            ErrorCodes = new RemVariableErrorCode[variableHandles.Length]
                                                        };

                                                        // If ErrorHandles is null, every entry gets
                                                        // NotSupported. Otherwise entry i gets the
                                                        // communicator's code for handle i, converted with
                                                        // fromRead: true.
                                                        for (int idx = 0; idx < variableHandles.Length; idx++)
                                                        {
                                                            result.ErrorCodes[idx] = new RemVariableErrorCode()
                                                            {
                                                                ErrorCode = ErrorHandles != null
                                                                        ? ErrorHandles[idx].ToVariableValueErrorCode(fromRead: true)
                                                                        : RemVariableValueErrorCode.NotSupported,
                                                                VariableHandle = variableHandles[idx]
                                                            };
                                                        }
                                                        return result;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // retry counts from zero, so the first failure logs
                                                        // "Retry: 0/10" and the last logs "Retry: 9/10".
                                                        TraceSource.WriteLine(
                                                            DTraceLevel.Debug,
                                                            RuntimeAdapterTraceGroups.KernelFunctions,
                                                            "Exception on AttachAndRead Variables Count = {0}, Retry: {1}/10",
                                                            variableHandles.Length,
                                                            retry);
                                                        // Before the next try, the handles are checked out
                                                        // again and the error output is discarded. This call
                                                        // sits outside the try, so an exception here leaves
                                                        // the loop and the lambda.
                                                        com.CheckOut(variableHandles, out int[] _ignored);
                                                    }
                                                    // Thread.Sleep blocks the thread that is running the
                                                    // lambda for 100 ms between attempts.
                                                    Thread.Sleep(100);// retry
                                                }
                                                // After ten failed attempts, the result has
                                                // Succeeded set to false and an ErrorCodes array of
                                                // the right length in which every entry is null.
                                                return new RemAttachResult()
                                                {
                                                    Succeeded = false,
                                                    ErrorCodes = new RemVariableErrorCode[variableHandles.Length]
                                                };
                                            });
        }

        /// <summary>
        /// Detaches from variables.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <returns></returns>
        public Task<RemDetachResult> DetachVariablesAsync(
                                            RemClientInformation clientInfo,
                                            uint[] variableHandles)
        {
            // Checks out the handles with the same retry scheme as the attach method. The catch
            // here makes no extra communicator call.
            return TaskFromCommunicatorResult(
                                            clientInfo,
                                            (com) =>
                                            {
                                                TraceSource.WriteLine(
                                                    DTraceLevel.Debug,
                                                    RuntimeAdapterTraceGroups.KernelFunctions,
                                                    "Detach Variables Count = {0}",
                                                    variableHandles.Length);

                                                // At most ten attempts, with a 100 ms pause after
                                                // each one that throws. A returned result, even with
                                                // Succeeded false, ends the loop.
                                                for (int retry = 0; retry < 10; retry++)
                                                {
                                                    try
                                                    {
                                                        // success comes from CheckOut. ErrorHandles, when
                                                        // not null, gives one code per handle.
                                                        bool success = com.CheckOut(variableHandles, out int[] ErrorHandles);


                                                        var result = new RemDetachResult()
                                                        {
                                                            Succeeded = success,
                                                            ErrorCodes = new RemVariableErrorCode[variableHandles.Length]
                                                        };

                                                        // A null ErrorHandles maps every entry to
                                                        // NotSupported. Otherwise each code is converted
                                                        // with fromRead: true.
                                                        for (int idx = 0; idx < variableHandles.Length; idx++)
                                                        {
                                                            result.ErrorCodes[idx] = new RemVariableErrorCode()
                                                            {
                                                                ErrorCode = ErrorHandles != null
                                                                        ? ErrorHandles[idx].ToVariableValueErrorCode(fromRead: true)
                                                                        : RemVariableValueErrorCode.NotSupported,
                                                                VariableHandle = variableHandles[idx]
                                                            };
                                                        }
                                                        return result;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // The exception is only traced; the handles are left
                                                        // as they are before the next attempt.
                                                        TraceSource.WriteLine(
                                                            DTraceLevel.Debug,
                                                            RuntimeAdapterTraceGroups.KernelFunctions,
                                                            "Exception on AttachAndRead Variables Count = {0}, Retry: {1}/10",
                                                            variableHandles.Length,
                                                            retry);
                                                    }
                                                    Thread.Sleep(100);// retry
                                                }
                                                // After ten failed attempts, the ErrorCodes entries
                                                // are all null and Succeeded is false.
                                                return new RemDetachResult()
                                                {
                                                    Succeeded = false,
                                                    ErrorCodes = new RemVariableErrorCode[variableHandles.Length]
                                                };
                                            });
        }

        /// <summary>
        /// Attaches to variables and read the current values
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <returns></returns>
        public Task<RemReadVariableValuesResult> AttachAndReadAsync(
                                            RemClientInformation clientInfo,
                                            uint[] variableHandles)
        {
            // Checks in the handles and reads their current values in one GetIn call, with the
            // same retry scheme as the attach method.
            return TaskFromCommunicatorResult(
                                            clientInfo,
                                            (com) =>
                                            {
                                                TraceSource.WriteLine(
                                                    DTraceLevel.Debug,
                                                    RuntimeAdapterTraceGroups.KernelFunctions,
                                                    "AttachAndRead Variables Count = {0}",
                                                    variableHandles.Length);

                                                for (int retry = 0; retry < 10; retry++)
                                                {
                                                    try
                                                    {
                                                        int[] errors = null;
                                                        object[] vals = null;
                                                        ushort[] qual = null;
                                                        DateTime[] timestamps = null;
                                                        // GetIn fills four arrays that are indexed like
                                                        // variableHandles. bOk becomes Succeeded.
                                                        bool bOk = com.GetIn(variableHandles, out vals, out qual, out timestamps, out errors);

                                                        RemReadVariableValuesResult remValResult =
                                                            new RemReadVariableValuesResult()
                                                            {
                                                                Succeeded = bOk,
                                                                VariableValues = new RemVariableValue[variableHandles.Length]
                                                            };
                                                        // Position i combines timestamps[i], qual[i],
                                                        // vals[i] and errors[i] with variableHandles[i]. If
                                                        // any of these arrays is null or too short, the
                                                        // exception is caught below and the attempt is
                                                        // retried.
                                                        for (int variableIndex = 0;
                                                            variableIndex < variableHandles.Length;
                                                            variableIndex += 1)
                                                        {

                                                            // The error code is converted with fromRead: true.
                                                            // Value is taken as GetIn delivered it.
                                                            remValResult.VariableValues[variableIndex] =
                                                                    new RemVariableValue()
                                                                    {
                                                                        Timestamp = timestamps[variableIndex],
                                                                        Quality = qual[variableIndex],
                                                                        Value = vals[variableIndex],
                                                                        ErrorCode = errors[variableIndex]
                                                                            .ToVariableValueErrorCode(fromRead: true),
                                                                        VariableHandle = variableHandles[variableIndex]
                                                                    };

                                                        }
                                                        return remValResult;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        TraceSource.WriteLine(
                                                            DTraceLevel.Debug,
                                                            RuntimeAdapterTraceGroups.KernelFunctions,
                                                            "Exception on AttachAndRead Variables Count = {0}, Retry: {1}/10",
                                                            variableHandles.Length,
                                                            retry);
                                                        // After a failed attempt, the handles are checked
                                                        // out before the next try. This call sits outside
                                                        // the try, so an exception here ends the method's
                                                        // lambda.
                                                        com.CheckOut(variableHandles, out int[] _ignored);
                                                    }
                                                    Thread.Sleep(100);// retry
                                                }
                                                // After ten failures, VariableValues has one entry
                                                // per handle, and every entry is null.
                                                return new RemReadVariableValuesResult()
                                                {
                                                    Succeeded = false,
                                                    VariableValues = new RemVariableValue[variableHandles.Length]
                                                };

                                            });
        }

        /// <summary>
        /// Gets the variable handles for the names.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableNames">The variable names.</param>
        /// <returns></returns>
        public Task<uint[]> GetVariableHandlesAsync(
            RemClientInformation clientInfo,
            string[] variableNames)
        {
            // ToArray runs inside the lambda, so every name is looked up while the lambda runs.
            // The output order matches the input, and a duplicate name is looked up again.
            return TaskFromCommunicatorResult(clientInfo,
                                            (com) => variableNames.Select(name => com.GetItemHandle(name)).ToArray());
        }

        /// <summary>
        /// Gets the variable names for the variable handles.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <returns></returns>
        public Task<string[]> GetVariableNamesAsync(
            RemClientInformation clientInfo,
            uint[] variableHandles)
        {
            // Reverse lookup with the same rules: one GetItemName call per handle, in input order.
            return TaskFromCommunicatorResult(clientInfo,
                                            (com) => variableHandles.Select(handle => com.GetItemName(handle)).ToArray());
        }

        /// <summary>
        /// Gets the device item addresses.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableHandles">The variable handles.</param>
        /// <returns></returns>
        public Task<string[]> GetVariableAddressesAsync(
            RemClientInformation clientInfo,
            uint[] variableHandles)
        {
            // Each handle gets its own TaskFromCommunicatorResult call. ToArray forces all of
            // these tasks to be created here rather than when WhenAll enumerates them.
            var tasks = variableHandles.Select(handle => TaskFromCommunicatorResult(clientInfo,
                                                                                    (com) =>
                                                                                    {
                                                                                        return com.GetItemAddress(handle);
                                                                                    })).ToArray();
            // WhenAll returns the addresses in handle order. If any task faults, the combined task
            // faults. An empty input gives a completed task holding an empty array.
            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// Sets the device item addresses.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="addresses">The addresses.</param>
        /// <returns></returns>
        public Task<bool[]> SetVariableAddressesAsync(
            RemClientInformation clientInfo,
            RemHandleWithAddress[] addresses)
        {
            // One lambda sets every address. Each entry yields the bool from SetItemAddress, at
            // the same index as in addresses.
            return TaskFromCommunicatorResult(clientInfo,
                                                (com) =>
                                                {
                                                    // Entries are applied in array order. A failing
                                                    // entry does not stop later ones, because only the
                                                    // bool is collected.
                                                    return addresses.Select(handleWithAddress => com.SetItemAddress(handleWithAddress.VariableHandle,
                                                    handleWithAddress.Address)).ToArray();
                                                });
        }

        /// <summary>
        /// Gets the full variable information.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableFullNames">The variable full names.</param>
        /// <returns></returns>
        public Task<RemVariableInfo[]> GetFullVariableInfoAsync(RemClientInformation clientInfo, string[] variableFullNames)
        {
            return TaskFromCommunicatorResult(clientInfo,
                                                (com) =>
                                                {
                                                    // The whole name array goes to the communicator in
                                                    // one GetFullItemInfos call, and its array is
                                                    // returned unchanged.
                                                    return com.GetFullItemInfos(variableFullNames);
                                                });
        }

        /// <summary>
        /// Gets the variable type info.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <returns></returns>
        public Task<RemVariableTypeInfo> GetVariableTypeInfoAsync(RemClientInformation clientInfo, string variableName)
        {
            return TaskFromCommunicatorResult(clientInfo,
                                            (com) =>
                                            {
                                                // GetItemInfo's extra out value is discarded; only
                                                // the returned type info is passed on.
                                                return com.GetItemInfo(variableName, out object _ignored);
                                            });
        }

        /// <summary>
        /// Gets the variable type infos.
        /// </summary>
        /// <param name="clientInfo">The client information.</param>
        /// <param name="variableNames">The variable names.</param>
        /// <returns></returns>
        public Task<RemVariableTypeInfo[]> GetVariableTypeInfosAsync(RemClientInformation clientInfo, string[] variableNames)
        {
            // Same call as the single-name version, repeated for each name inside one
            // InvokeInCommunicatorAsync lambda.
            return InvokeInCommunicatorAsync(
                                            clientInfo,
                                            (com) =>
                                            {
                                                // Results follow the order of variableNames, and the
                                                // extra out value of each call is discarded.
                                                return variableNames.Select(v =>
                                                {
                                                    return com.GetItemInfo(v, out object _ignored);
                                                }).ToArray();
                                            });
        }

        #endregion

        /// <summary>
        /// Picks out the completion events of one asynchronous communicator request by its ticket.
        /// The handler is subscribed before the request call, so an event can arrive before the
        /// call has returned the ticket. Such events are held, and SetTicket hands back the ones
        /// that carry the ticket.
        /// </summary>
        private sealed class TicketFilter<TArgs>
        {
            /// <summary>
            /// Reads the ticket out of an event's arguments. For the read and write requests above,
            /// this is the Ticket property.
            /// </summary>
            private readonly Func<TArgs, int> getTicket;
            /// <summary>
            /// The list also serves as the lock object that guards ticketKnown and ticket.
            /// </summary>
            private readonly System.Collections.Generic.List<TArgs> earlyEvents = new System.Collections.Generic.List<TArgs>();
            /// <summary>
            /// false until SetTicket runs. While it is false, every event passed to IsForRequest is
            /// held.
            /// </summary>
            private bool ticketKnown;
            private int ticket;

            public TicketFilter(Func<TArgs, int> getTicket)
            {
                this.getTicket = getTicket;
            }

            /// <summary>
            /// True for an event with this request's ticket. An event that arrives before the
            /// ticket is known is held and gives false, as does an event of another request.
            /// </summary>
            public bool IsForRequest(TArgs args)
            {
                // Because of the lock, an event that arrives while SetTicket runs is either held
                // and then scanned by SetTicket, or checked after the ticket is set. Either way it
                // is never lost between the two.
                lock (this.earlyEvents)
                {
                    if (!this.ticketKnown)
                    {
                        // The held event is reported as not matching for now. If it carries the
                        // ticket, SetTicket hands it back later.
                        this.earlyEvents.Add(args);
                        return false;
                    }
                }
                // The comparison runs outside the lock. ticket is written before ticketKnown
                // becomes true, and both are written under the same lock.
                return this.getTicket(args) == this.ticket;
            }

            /// <summary>
            /// Sets the ticket the request call returned and gives back the held events that carry
            /// it, in the order they arrived. The other held events are dropped.
            /// </summary>
            public TArgs[] SetTicket(int ticket)
            {
                lock (this.earlyEvents)
                {
                    // The ticket is stored before ticketKnown is set, so any event that sees
                    // ticketKnown as true compares against this value.
                    this.ticket = ticket;
                    this.ticketKnown = true;
                    // Example: held events with tickets 4, 7 and 4 and a ticket of 4 return the
                    // first and third events, in that order.
                    var early = this.earlyEvents.Where(args => this.getTicket(args) == ticket).ToArray();
                    // Clearing drops the held events of other requests. The list no longer grows,
                    // because later events go straight to the comparison.
                    this.earlyEvents.Clear();
                    return early;
                }
            }
        }
    }
}
