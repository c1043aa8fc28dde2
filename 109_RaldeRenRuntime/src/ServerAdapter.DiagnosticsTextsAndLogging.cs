using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Driver.Diagnostic;
namespace RaldeRen.Runtime;

public sealed partial class ServerAdapter
{
	/// <inheritdoc />
	public DriverHierarchicalItemInfo[] GetDriverCommunicationElementItems(string channelName, string selectedCommunicationElement)
	{
		// ToArray forces the Select to run inside the driver call. Without it, the
		// ToDriverHierarchicalItemInfo conversion would run lazily, after InvokeDriverMethod had
		// already returned.
		return this.InvokeDriverMethod<DriverHierarchicalItemInfo[], IDriverDiagnostics>(channelName,
			server => server.GetCommunicationElementItems(selectedCommunicationElement).Select(dhii => dhii.ToDriverHierarchicalItemInfo()).ToArray());
	}

	/// <inheritdoc />
	public DriverDiagnosticGroupInfo GetDriverGroupInfo(string channelName, string groupName)
	{
		return this.InvokeDriverMethod<DriverDiagnosticGroupInfo, IDriverDiagnostics>(channelName,
			server => server.GetGroupInfo(groupName).ToDriverDiagnosticGroupInfo());
	}

	/// <inheritdoc />
	public DriverHierarchicalItemInfo[] GetDriverGroupItems(string channelName, string groupName)
	{
		// The group items are materialized inside the channel call, for the same reason as the
		// communication element items.
		return this.InvokeDriverMethod<DriverHierarchicalItemInfo[], IDriverDiagnostics>(channelName,
			server => server.GetGroupItems(groupName).Select(itm => itm.ToDriverHierarchicalItemInfo()).ToArray());
	}

	/// <inheritdoc />
	public string[] GetDriverGroupNames(string channelName)
	{
		return this.InvokeDriverMethod<string[], IDriverDiagnostics>(channelName,
			server => server.GetGroupNames().ToArray());
	}

	/// <inheritdoc />
	public DriverReadDataItemInfo[] GetDriverReadDataInfos(string channelName)
	{
		// The read data infos are converted while the driver channel is still being accessed.
		return this.InvokeDriverMethod<DriverReadDataItemInfo[], IDriverDiagnostics>(channelName,
			server => server.GetReadDataInfos().Select(itm => itm.ToDriverReadDataItemInfo()).ToArray());
	}

	/// <inheritdoc />
	public void LogDriverDiagnosticSnapshot(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName)
	{
		// channelName selects which driver's IDriverDiagnostics receives the snapshot. readItems
		// and groupName are passed to it unchanged.
		this.InvokeDriverMethod<IDriverDiagnostics>(channelName,
			server => server.LogDiagnosticSnapshot((DiagnosticView)diagnosticView, readItems, groupName));
	}

	/// <inheritdoc />
	public string[] GetServerModuleNames()
	{
		// Result blocks the calling thread until the project manager call finishes. If that task
		// faults, the caller gets an AggregateException wrapping the original error, not the error
		// itself.
		return this.CallRuntimeFunction(ProjectManager, server => server.GetServices(), "GetServerModuleNames").Result;
	}

	/// <inheritdoc />
	public DiagnosticServerModuleInfo GetServerModuleInfo(string serverModuleName)
	{
		return this.CallRuntimeFunction(ProjectManager, server => server.GetService(serverModuleName).ToDiagnosticServerModuleInfo(), "GetServerModuleInfo").Result;
	}

	/// <inheritdoc />
	public string[] GetInterfaceNames()
	{
		return this.CallRuntimeFunction(ProjectManager, server => server.GetInterfaces(), "GetInterfaceNames").Result;
	}

	/// <inheritdoc cref="IVariablesDiagnostics.GetVariableTrackingConfigurations()" />
	public VariableTrackingConfiguration[] GetVariableTrackingConfigurations()
	{
		// No channel name is involved here. The call goes to the single IVariablesDiagnostics
		// service instead of to a per-channel driver.
		return this.InvokeMethod<VariableTrackingConfiguration[], IVariablesDiagnostics>(server => server.GetVariableTrackingConfigurations());
	}

	/// <inheritdoc cref="IVariablesDiagnostics.AddVariableTrackingConfigurations(VariableTrackingConfiguration[])" />
	public void AddVariableTrackingConfigurations(VariableTrackingConfiguration[] trackingConfiguration)
	{
		// The configurations array is passed to the service as received.
		this.InvokeMethod<IVariablesDiagnostics>(server => server.AddVariableTrackingConfigurations(trackingConfiguration));
	}

	/// <inheritdoc cref="IVariablesDiagnostics.RemoveVariableTrackingConfigurations(string[])" />
	public void RemoveVariableTrackingConfigurations(string[] variableFullNames)
	{
		// Tracking configurations are removed by the variables' full names.
		this.InvokeMethod<IVariablesDiagnostics>(server => server.RemoveVariableTrackingConfigurations(variableFullNames));
	}

	/// <inheritdoc />
	public Task<DiagnosticChannelSuccess> AddDriverResultsInfoChangedCallbackAsync(string channelName, Action<DriverGetResultsInfoChanged> callbackAction)
	{
		// Every Task.FromResult wrapper runs the synchronous call on the caller's thread before
		// returning. An exception from the runtime is therefore thrown directly here rather than
		// delivered as a faulted task.
		return Task.FromResult(AddDriverResultsInfoChangedCallback(channelName, callbackAction));
	}

	/// <inheritdoc />
	public Task<DiagnosticChannelSuccess> RemoveDriverResultsInfoChangedCallbackAsync(string channelName)
	{
		return Task.FromResult(RemoveDriverResultsInfoChangedCallback(channelName));
	}

	/// <inheritdoc />
	public Task<DiagnosticChannelSuccess> AddDriverItemStateChangedCallbackAsync(string channelName, Action<DriverItemStateChangeSource> callbackAction)
	{
		return Task.FromResult(AddDriverItemStateChangedCallback(channelName, callbackAction));
	}

	/// <inheritdoc />
	public Task<DiagnosticChannelSuccess> RemoveDriverItemStateChangedCallbackAsync(string channelName)
	{
		return Task.FromResult(RemoveDriverItemStateChangedCallback(channelName));
	}

	/// <inheritdoc />
	public Task<DriverDiagnosticAccessInfo> GetDriverAccessInfoAsync(string channelName, int serverHandle)
	{
		return Task.FromResult(GetDriverAccessInfo(channelName, serverHandle));
	}

	/// <inheritdoc />
	public Task<DriverHierarchicalItemInfo[]> GetDriverAllItemsAsync(string channelName)
	{
		return Task.FromResult(GetDriverAllItems(channelName));
	}

	/// <inheritdoc />
	public Task<DriverHierarchicalItemInfo[]> GetDriverCommunicationElementItemsAsync(string channelName, string selectedCommunicationElement)
	{
		return Task.FromResult(GetDriverCommunicationElementItems(channelName, selectedCommunicationElement));
	}

	/// <inheritdoc />
	public Task<DriverDiagnosticGroupInfo> GetDriverGroupInfoAsync(string channelName, string groupName)
	{
		return Task.FromResult(GetDriverGroupInfo(channelName, groupName));
	}

	/// <inheritdoc />
	public Task<DriverHierarchicalItemInfo[]> GetDriverGroupItemsAsync(string channelName, string groupName)
	{
		return Task.FromResult(GetDriverGroupItems(channelName, groupName));
	}

	/// <inheritdoc />
	public Task<string[]> GetDriverGroupNamesAsync(string channelName)
	{
		return Task.FromResult(GetDriverGroupNames(channelName));
	}

	/// <inheritdoc />
	public Task<DriverReadDataItemInfo[]> GetDriverReadDataInfosAsync(string channelName)
	{
		return Task.FromResult(GetDriverReadDataInfos(channelName));
	}

	/// <inheritdoc />
	public Task LogDriverDiagnosticSnapshotAsync(string channelName, DriverDiagnosticView diagnosticView, int[] readItems, string groupName)
	{
		// The async snapshot goes through the device-wide IDeviceDriverDiagnostics service and
		// passes channelName to it directly, while the synchronous overload resolves a per-channel
		// IDriverDiagnostics first. The snapshot is written before this method returns, and the
		// Task handed back is always already completed.
		return this.InvokeMethod<Task, IDeviceDriverDiagnostics>(server =>
		{
			server.LogDriverDiagnosticSnapshot(channelName, diagnosticView, readItems, groupName);
			return Task.CompletedTask;
		});
	}

	/// <inheritdoc />
	public Task<string[]> GetServerModuleNamesAsync()
	{
		return Task.FromResult(GetServerModuleNames());
	}

	/// <inheritdoc />
	public Task<string[]> GetInterfaceNamesAsync()
	{
		return Task.FromResult(GetInterfaceNames());
	}

	/// <inheritdoc />
	public Task<DiagnosticServerModuleInfo> GetServerModuleInfoAsync(string serverModuleName)
	{
		return Task.FromResult(GetServerModuleInfo(serverModuleName));
	}

	/// <inheritdoc />
	public Task<RemLanguageDefinition[]> GetLanguageDefinitionsAsync(RemClientInformation clientInfo, int[] lcid)
	{
		// Only lcid is sent to the text server; clientInfo is not forwarded.
		return CallRuntimeFunction(localizedTextServer,
			server => server.GetLanguageDefinitions(lcid),
			nameof(GetLanguageDefinitionsAsync));
	}

	/// <inheritdoc />
	public Task<RemLanguageInformation> GetLanguageInformationAsync(RemClientInformation clientInfo)
	{
		return CallRuntimeFunction(localizedTextServer,
			server => server.GetLanguageInformation(),
			nameof(GetLanguageInformationAsync));
	}

	/// <inheritdoc />
	public Task<bool> ChangeTextFormatsAsync(RemClientInformation clientInfo, RemChangedTextFormats[] editedTexts, bool saveChanges)
	{
		// The client is identified to the text server by clientInfo.ClientId. A null clientInfo
		// throws only when the lambda runs, not when this method is entered.
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.ChangeLocalizedFormatsAsync(clientInfo.ClientId, editedTexts, saveChanges),
			nameof(ChangeTextFormatsAsync));
	}

	/// <inheritdoc />
	public Task<bool> ResetTextFormatsAsync(RemClientInformation clientInfo, string[] textKeys, int[] lcids, bool saveChanges)
	{
		// textKeys and lcids are passed as separate arrays, and the change is recorded under the
		// caller's ClientId.
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.ResetLocalizedFormatsAsync(clientInfo.ClientId, textKeys, lcids, saveChanges),
			nameof(ResetTextFormatsAsync));
	}

	/// <summary>
	/// Registers a callback function which is called when a text format is changed in the server.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="textFormatsChangedAction">The action which should be called when one of the text format objects is modified.</param>
	/// <returns>If successful returns true</returns>
	public Task<bool> RegisterTextFormatsChangedHandler(RemClientInformation clientInfo, Action<int[]> textFormatsChangedAction)
	{
		// The registration is keyed by ClientId. Unregistering needs the same ClientId, whichever
		// of the two register/unregister method pairs is used.
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.RegisterTextFormatChangedCallbackHandler(clientInfo.ClientId, textFormatsChangedAction),
			nameof(RegisterTextFormatsChangedHandler));
	}

	/// <summary>
	/// Removes the registered handler for text format changes in the server.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <returns>True on success.</returns>
	public Task<bool> UnregisterTextFormatsChangedHandler(RemClientInformation clientInfo)
	{
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.UnregisterTextFormatChangedCallbackHandler(clientInfo.ClientId),
			nameof(UnregisterTextFormatsChangedHandler));
	}

	/// <summary>
	/// Returns the localized text objects for the given localizable texts in the given language.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="lcid">Language id</param>
	/// <param name="localizableTexts">LocalizableText Objects</param>
	/// <returns>The requested localizable texts objects</returns>
	public Task<RemLocalizedTextObject[]> GetLocalizedTextObjectsAsync(RemClientInformation clientInfo, int lcid,
		string[] localizableTexts)
	{
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.GetLocalizedTextObjectsAsync(lcid, localizableTexts),
			nameof(GetLocalizedTextObjectsAsync));
	}

	/// <summary>
	/// Registers a callback function which is called when a text format is changed in the server.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="textFormatChangedAction">The action which should be called when one of the text format objects is modified.</param>
	/// <returns>If successful returns true</returns>
	public Task<bool> RegisterTextFormatChangedCallbackHandler(RemClientInformation clientInfo, Action<int[]> textFormatChangedAction)
	{
		// This performs the same server call under the same ClientId as
		// RegisterTextFormatsChangedHandler.
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.RegisterTextFormatChangedCallbackHandler(clientInfo.ClientId, textFormatChangedAction),
			nameof(RegisterTextFormatChangedCallbackHandler));
	}

	/// <summary>
	/// Removes the registered handler for text format changes in the server.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <returns>True on success.</returns>
	public Task<bool> UnregisterTextFormatChangedCallbackHandler(RemClientInformation clientInfo)
	{
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.UnregisterTextFormatChangedCallbackHandler(clientInfo.ClientId),
			nameof(UnregisterTextFormatChangedCallbackHandler));
	}

	/// <summary>
	/// Gets the text formats of the given keys in the given language.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="lcid">Language Id</param>
	/// <param name="textKeys">Keys of needed text formats</param>
	/// <returns>The localized text formats</returns>
	public Task<string[]> GetLocalizedTextFormatsAsync(RemClientInformation clientInfo, int lcid, string[] textKeys)
	{
		return CallRuntimeFunctionAsync(localizedTextServer,
			server => server.GetLocalizedFormatsAsync(lcid, textKeys),
			nameof(GetLocalizedTextFormatsAsync));
	}

	/// <summary>
	/// Gets the object keys for the given localizable text keys.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="textKeys">The localizable text keys</param>
	/// <returns>The corresponding object keys</returns>
	public Task<string[]> GetObjectKeysFromLocalizableTextsAsync(RemClientInformation clientInfo, string[] textKeys)
	{
		// Unlike the localized-text calls above, this one wraps a synchronous server call through
		// CallRuntimeFunction. The lookup completes inside that call and is not awaited on the
		// server side.
		return CallRuntimeFunction(localizedTextServer,
			server => server.GetObjectKeysFromLocalizableKeys(textKeys),
			nameof(GetObjectKeysFromLocalizableTextsAsync));
	}

	/// <summary>
	/// Gets the parameters of a text object <see cref="RemParameter"/>
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="textKey">The key to the ILocalizedText object</param>
	/// <returns>Array of Parameter</returns>
	public Task<RemParameter[]> GetParameterFromTextKeyAsync(RemClientInformation clientInfo, string textKey)
	{
		// ToArray copies the parameter sequence before the result leaves the server lambda, so the
		// client receives an array rather than a deferred enumeration.
		return CallRuntimeFunction(localizedTextServer,
			server => server.GetParameters(textKey).ToArray(),
			nameof(GetParameterFromTextKeyAsync));
	}

	/// <summary>
	/// Returns the localized values of the given object keys in the given language.
	/// </summary>
	/// <param name="clientInfo">Information about the client</param>
	/// <param name="lcid">The language id of the localized value</param>
	/// <param name="localizableKeys">The object keys of the localizable texts</param>
	/// <returns>The localized values</returns>
	public Task<object[]> GetLocalizedValuesAsync(RemClientInformation clientInfo, int lcid, string[] localizableKeys)
	{
		return CallRuntimeFunction(localizedTextServer,
			server => server.GetLocalizedValues(lcid, localizableKeys),
			nameof(GetLocalizedValuesAsync));
	}

	/// <summary>
	/// Handlers are attached only when the object service returns a logging server. If it returns
	/// null, the field stays null and the log methods below pass null to CallRuntimeFunctionAsync.
	/// Each call adds another subscription, so calling this twice without a disconnect in between
	/// makes every event fire the handlers twice.
	/// </summary>
	private void OnConnectLoggingServer()
	{
		logging = ProjectManager.ObjectService.GetObject<ILoggingServer>();
		if (logging != null)
		{
			logging.LoggingCategoryModified += logging_LoggingCategoryModified;
			logging.LoggingEventsModified += logging_LoggingEventsModified;
		}
	}

	/// <summary>
	/// This detaches both handlers but does not clear the logging field. Afterwards the log methods
	/// still reach the server instance that was just disconnected.
	/// </summary>
	private void OnDisconnectLoggingServer()
	{
		if (logging != null)
		{
			logging.LoggingCategoryModified -= logging_LoggingCategoryModified;
			logging.LoggingEventsModified -= logging_LoggingEventsModified;
		}
	}

	/// <see cref="ILoggingServer.GetCategoryFullNamesAsync"/>
	public Task<string[]> GetLogCategoryFullNamesAsync(RemClientInformation clientInfo)
	{
		// The logging server already returns a task, so it goes through CallRuntimeFunctionAsync
		// rather than being wrapped.
		return CallRuntimeFunctionAsync(logging, runtime => runtime.GetCategoryFullNamesAsync(),
			nameof(GetLogCategoryFullNamesAsync));
	}

	/// <see cref="ILoggingServer.GetEventNamesAsync"/>
	public Task<string[]> GetLogEventNamesAsync(RemClientInformation clientInfo, string categoryFullName)
	{
		return CallRuntimeFunctionAsync(logging, runtime => runtime.GetEventNamesAsync(categoryFullName),
			nameof(GetLogEventNamesAsync));
	}

	/// <see cref="ILoggingServer.GetCategoriesAsync"/>
	public Task<RemLoggingCategory[]> GetLogCategoriesAsync(RemClientInformation clientInfo, string[] categoryFullNames)
	{
		return CallRuntimeFunctionAsync(logging, runtime => runtime.GetCategoriesAsync(categoryFullNames),
			nameof(GetLogCategoriesAsync));
	}

	/// <see cref="ILoggingServer.GetEventsAsync"/>
	public Task<RemEventCollection> GetLogEventsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames)
	{
		return CallRuntimeFunctionAsync(logging, runtime => runtime.GetEventsAsync(categoryFullName, eventNames),
			nameof(GetLogEventsAsync));
	}

	/// <see cref="ILoggingServer.AddCategoryAsync"/>
	public Task<bool> AddLogCategoryAsync(RemClientInformation clientInfo, RemLoggingCategoryDefinition logCategory, bool store)
	{
		// The executing user is resolved from clientInfo through userManager each time the lambda
		// runs. The store flag is passed through unchanged.
		return CallRuntimeFunctionAsync(logging,
			runtime => runtime.AddCategoryAsync(clientInfo.ToExecutingUserInfo(userManager), logCategory, store),
			nameof(AddLogCategoryAsync));
	}

	/// <see cref="ILoggingServer.AddEventsAsync"/>
	public Task<bool> AddLogEventsAsync(RemClientInformation clientInfo, RemEventCollection logEvents, bool store)
	{
		// The collection is split into its category name and its events before the call. A null
		// logEvents throws inside the lambda.
		return CallRuntimeFunctionAsync(logging,
			runtime => runtime.AddEventsAsync(clientInfo.ToExecutingUserInfo(userManager), logEvents.CategoryFullName, logEvents.Events, store),
			nameof(AddLogEventsAsync));
	}

	/// <see cref="ILoggingServer.GetEventActivationsAsync"/>
	public Task<RemEventActivationCollection> GetLogEventActivationsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames)
	{
		return CallRuntimeFunctionAsync(logging, runtime => runtime.GetEventActivationsAsync(categoryFullName, eventNames),
			nameof(GetLogEventActivationsAsync));
	}
}
