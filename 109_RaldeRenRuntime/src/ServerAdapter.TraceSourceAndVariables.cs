/*
 * Passes remote variable, driver diagnostic, recipe note and trend archive requests on to
 * ServerAdapter's runtime server fields, and defines the adapter's shared trace source. Each
 * request method hands a server field, a lambda that calls it, and its own name to
 * CallRuntimeFunction, CallRuntimeFunctionAsync or CallRuntimeActionAsync. Client information goes
 * to the server where the call takes it, or is turned into an ExecutingUserInfo for recipe notes.
 * Archive properties are put together from three separate calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Driver.Diagnostic;
using System.IO;

namespace RaldeRen.Runtime {
    public sealed partial class ServerAdapter : IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, RuntimeManagement.IRuntimeControlExecution, ILocalServerAdapter, IDisposable, IServerAdapterDebugTrace, IServerProjectDiagnostics, IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics, IServerProjectDiagnosticsAsync, IVariablesDiagnosticsAsync, IDataAccessDiagnosticsAsync, IAlarmDiagnosticsAsync, IDeviceDriverDiagnosticsAsync {

		/// <summary>
		/// Minimal IRuntimeHost whose HostConfiguration is a fresh default configuration for each
		/// instance; ChannelManagerClient has no setter or initializer, so it stays null.
		/// </summary>
		class SingleRuntimeHost : IRuntimeHost
		{
			public RaldeRen.Communication.ChannelClient ChannelManagerClient { get; }

			public IHostConfiguration HostConfiguration { get; } = new HostConfiguration().SetToDefaults();
		}

        /// <summary>
        /// Built once as a static field; the setup lambda ties each server interface, plus
        /// ProjectManager and EventArgs, to a RuntimeAdapterTraceGroups value.
        /// </summary>
        public static RuntimeAdapterTraceSource TraceSource = new RuntimeAdapterTraceSource(trace => {
			trace.AddFunctionTracingGroup<IAlarmServer>(RuntimeAdapterTraceGroups.AlarmFunctions);
			trace.AddFunctionTracingGroup<IVariableServer>(RuntimeAdapterTraceGroups.KernelFunctions);
			// The | combines two groups, so this handler is registered under both alarm and
			// logging functions.
			trace.AddFunctionTracingGroup<IHistoricalNotesStorageHandler>(RuntimeAdapterTraceGroups.AlarmFunctions | RuntimeAdapterTraceGroups.LoggingFunctions);
			trace.AddFunctionTracingGroup<ITrendServer>(RuntimeAdapterTraceGroups.TrendingFunctions);
			trace.AddFunctionTracingGroup<IRecipeServer>(RuntimeAdapterTraceGroups.RecipeFunctions);
			trace.AddFunctionTracingGroup<IRecipeLock>(RuntimeAdapterTraceGroups.RecipeFunctions);
			trace.AddFunctionTracingGroup<IRecipeNotes>(RuntimeAdapterTraceGroups.RecipeFunctions);
			trace.AddFunctionTracingGroup<ILoggingServer>(RuntimeAdapterTraceGroups.LoggingFunctions);
			trace.AddFunctionTracingGroup<IUserManagerServer>(RuntimeAdapterTraceGroups.UserFunctions);
			trace.AddFunctionTracingGroup<IMachineGroups>(RuntimeAdapterTraceGroups.UserFunctions);
			trace.AddFunctionTracingGroup<ILanguageServer>(RuntimeAdapterTraceGroups.TextFunctions);
			trace.AddFunctionTracingGroup<IStorageHandlerManager>(RuntimeAdapterTraceGroups.FileManagementFunctions);
			trace.AddFunctionTracingGroup<IStorageServer>(RuntimeAdapterTraceGroups.FileManagementFunctions);
			trace.AddFunctionTracingGroup<ProjectManager>(RuntimeAdapterTraceGroups.ServiceFunctions);
			trace.AddFunctionTracingGroup<EventArgs>(RuntimeAdapterTraceGroups.KernelEvents);
		}
		);

        /// <summary>
        /// Only hItems reaches the server; the server call returns a plain array, so the non-async
        /// helper supplies the Task.
        /// </summary>
        public Task<string[]> GetVariableAddressesAsync(RuntimeManagement.RemClientInformation clientInfo, uint[] hItems)
        {
            return CallRuntimeFunction<IVariableServer, string[]>(variableServer, server => server.GetVariableAddresses(hItems), "GetVariableAddressesAsync");
        }

        public Task<uint[]> GetVariableHandlesAsync(RuntimeManagement.RemClientInformation clientInfo, string[] variableNames)
        {
            return CallRuntimeFunction<IVariableServer, uint[]>(variableServer, server => server.GetVariableHandles(variableNames), "GetVariableHandlesAsync");
        }

        public Task<string[]> GetVariableNamesAsync(RuntimeManagement.RemClientInformation clientInfo, uint[] hItems)
        {
            return CallRuntimeFunction<IVariableServer, string[]>(variableServer, server => server.GetVariableNames(hItems), "GetVariableNamesAsync");
        }

        public Task<RemVariableTypeInfo[]> GetVariableTypeInfosAsync(RuntimeManagement.RemClientInformation clientInfo, string[] variableNames)
        {
            return CallRuntimeFunction<IVariableServer, RemVariableTypeInfo[]>(variableServer, server => server.GetVariableTypeInfos(variableNames), "GetVariableTypeInfosAsync");
        }

        /// <summary>
        /// bAvoidCache and useSyncDriverFunction pass straight through with the full client
        /// information, unlike the lookup methods above, which forward only their arrays.
        /// </summary>
        public Task<RemReadVariableValuesResult> ReadVariableValuesAsync(RuntimeManagement.RemClientInformation clientInfo, uint[] hItems, bool bAvoidCache, bool useSyncDriverFunction)
        {
            return CallRuntimeFunctionAsync(variableServer, server => server.ReadAsync(clientInfo, hItems, bAvoidCache, useSyncDriverFunction), "ReadVariableValuesAsync");
        }

        /// <summary>
        /// Blocks with Wait until registration finishes, so the handler is in place when this
        /// method returns.
        /// </summary>
        public void RegisterVariableValuesChangeHandler(RuntimeManagement.RemClientInformation clientInfo, Action<RemVariableValueChange[]> registeredValuesChanged)
        {
            // Registration is keyed by clientInfo.ClientId, and each batch of changes goes through
            // SafeInvokeAction labelled RegisteredValuesChanged instead of reaching the callback
            // directly.
            CallRuntimeActionAsync(variableServer, server => server.RegisterChangeHandlerAsync(clientInfo.ClientId, vvc => SafeInvokeAction(vvc, registeredValuesChanged, "RegisteredValuesChanged")), "RegisterVariableValuesChangeHandler").Wait();
        }

        public Task<bool[]> SetVariableAddressesAsync(RuntimeManagement.RemClientInformation clientInfo, RemHandleWithAddress[] addresses)
        {
            return CallRuntimeFunctionAsync(variableServer, server => server.SetVariableAddressesAsync(clientInfo, addresses), "SetVariableAddressesAsync");
        }

        public void UnregisterVariableValuesChangeHandler(RuntimeManagement.RemClientInformation clientInfo)
        {
            // Uses the same ClientId as registration, so it targets the handler registered for
            // this client.
            CallRuntimeFunction(variableServer, server => server.UnregisterChangeHandlerAsync(clientInfo.ClientId),
                        "UnregisterVariableValuesChangeHandler");
        }

        public Task<RemWriteVariableValuesResult> WriteVariableValuesAsync(RuntimeManagement.RemClientInformation clientInfo, RemValueHandle[] valueHandles, bool useSyncDriverFunction)
        {
            return CallRuntimeFunctionAsync(variableServer, server => server.WriteAsync(clientInfo, valueHandles, useSyncDriverFunction), "WriteVariableValuesAsync");
        }

        public Task LogDiagnosticSnapshotAsync(RuntimeManagement.RemClientInformation clientInfo, DriverDiagnosticView diagnosticView, int[] readItems, string groupName)
        {
            // LogDiagnosticSnapshot is synchronous, so the lambda returns a completed Task to fit
            // CallRuntimeActionAsync; the cast maps the remote DriverDiagnosticView onto the
            // driver's DiagnosticView.
            return CallRuntimeActionAsync(driverDiagnostics, server => { server.LogDiagnosticSnapshot((DiagnosticView)diagnosticView, readItems, groupName); return Task.FromResult<object>(null); }, "LogDiagnosticSnapshotAsync");
        }

        public Task<RemRecipeNote[]> GetRecipeNotesFromFileAsync(RuntimeManagement.RemClientInformation clientInfo, string className, string fileName, RemClause[] filterClauses) {
            // The recipe note server gets an ExecutingUserInfo built with the userManager field;
            // when that field is null, the info comes from clientInfo alone.
            return CallRuntimeFunctionAsync(recipeNotes, runtime => runtime.GetRecipeNotesFromFileAsync(clientInfo.ToExecutingUserInfo(userManager), className, fileName, filterClauses), "GetRecipeNotesFromFileAsync");
        }

        /// <summary>
        /// Combines the archive list, the archive's storage URL and its trend definition into one
        /// RemArchiveProps.
        /// </summary>
        public async Task<RemArchiveProps> GetArchivePropertiesAsync(RuntimeManagement.RemClientInformation clientInfo, string strArchive) {
            var archiveNames = GetArchivesAsync(clientInfo);
            // The archive list and the URL request are both started before either result is
            // needed; the URL task is awaited only when Path is built.
            var archive = CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, Uri>(trendDataRecording, strArchive, clientInfo, storageHandler => storageHandler.GetUrlAsync(), "GetArchivePropertiesAsync").ConfigureAwait(false);
            // Result blocks until the archive list is available; a name that is not in the list
            // ends in the ArgumentException below.
            if (archiveNames.Result.Contains(strArchive)) {
                // Definitions are requested for all archive names and then narrowed to the one
                // whose Name equals strArchive.
                var archiveDefinition = (await CallRuntimeFunctionAsync(trendServer, runtime => runtime.GetArchiveDefinitionsAsync(archiveNames.Result), "GetArchivePropertiesAsync").ConfigureAwait(false)).SingleOrDefault(a => a.Name == strArchive);
                // File and XItem are fixed to empty and null, and SampleMode is cast from the
                // trend definition's value to RemSampleModes.
                return new RemArchiveProps {
                    Name = strArchive,
                    TextID = archiveDefinition.LocalizableText,
                    File = "",
                    XItem = null,
                    SampleMode = (RemoteService.RemSampleModes)archiveDefinition.SampleMode,
                    ScanTime = archiveDefinition.ScanTime,
                    MaxSamples = archiveDefinition.MaxSamples,
                    Path = (await archive).ToString()
                };
            } else {
                // Thrown without a message when strArchive is not among the archives returned for
                // this client.
                throw new ArgumentException();
            }
        }
    }
}
