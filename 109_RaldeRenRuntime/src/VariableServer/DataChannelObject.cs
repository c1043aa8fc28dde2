/*
 * Wraps one configured channel and the driver client that talks to its device. The constructor
 * registers the channel with the manager. LoadChannelCommunicatorAsync then loads and initializes
 * a driver, or marks disabled and internal channels as internal. InitGroupsAndItemsAsync registers
 * variable groups with the driver and copies back server handles, and StartCommunicationAsync
 * starts the driver. Item activation changes made before the start are queued and replayed once
 * communication begins. Reads, writes and async read tracking go straight to the driver, and each
 * async read's transaction id is mapped to the caller's operation id until it is removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.Driver;
using RaldeRen.Driver.Diagnostic;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.VariableServer.DriverClient;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RuntimeManagement.Diagnostics;
using static RaldeRen.ProjectFileModel.Internals.HierarchicalItemExtension;

namespace RaldeRen.Runtime.VariableServer
{
	using static RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.VariableSystem, VariableServerTraceGroups>;

	/// <summary>
	/// Represents a DataChannel of the PLC with instances of <see cref="DriverClient"/> for communication.
	/// </summary>
	public class DataChannelObject
	{
		/// <summary>
		/// Starts true for internal channels, which count as started without a driver; otherwise
		/// set only after the driver's StartCommunicationAsync succeeds.
		/// </summary>
		private bool isCommunicationStarted;
		/// <summary>
		/// Maps the transaction id returned by BeginReadAsync to the caller's operation id; entries
		/// leave only through TryRemoveTransactionId.
		/// </summary>
		private readonly ConcurrentDictionary<int, Guid> pendingAsyncOperations = new ConcurrentDictionary<int, Guid>();
		/// <summary>
		/// Names of groups the driver accepted in AddItemsAsync; group activation requests are
		/// filtered against this set.
		/// </summary>
		private readonly System.Collections.Generic.HashSet<string> channelGroupNames = new System.Collections.Generic.HashSet<string>();
		private readonly AsyncLock startLock = new AsyncLock();
		/// <summary>
		/// Holds only groups switched on through ChangeGroupsActiveStateAsync; groups sent with
		/// Active set because of the Always activation mode are not added here.
		/// </summary>
		private readonly System.Collections.Generic.HashSet<string> activeGroups = new System.Collections.Generic.HashSet<string>();
		/// <summary>
		/// Activation and deactivation batches that arrive before communication starts wait in
		/// these queues until StartCommunicationAsync replays them.
		/// </summary>
		private readonly ConcurrentQueue<IVariableObjectInstance> deferredActivations = new ConcurrentQueue<IVariableObjectInstance>();
		private readonly ConcurrentQueue<IVariableObjectInstance> deferredDeactivations = new ConcurrentQueue<IVariableObjectInstance>();

		/// <summary>
		/// Assigned only for OPC UA channels; while null, the structure read and write flags fall
		/// back to the driver's own capabilities.
		/// </summary>
		private OPCUAChannelConfig channelConfig;

		internal DataChannelObject(Channel channel, ChannelManager channelManager)
		{
			this.Definition = channel;
			// An internal channel is treated as started from the beginning, so
			// StartCommunicationAsync takes its early return for it and reports true.
			isCommunicationStarted = Definition.IsInternChannel;
			this.ChannelManager = channelManager;
			// The channel registers itself with the manager during construction, before any driver
			// exists.
			this.ChannelManager.AddChannel(this);
		}

		public Channel Definition { get; }

		internal async Task<bool> LoadChannelCommunicatorAsync()
		{
			// Disabled and internal channels report success without loading a driver, so Driver
			// stays null for them.
			if (!Definition.Enabled || Definition.IsInternChannel)
			{
				DriverChannelGroupsConfig.AddAsInternal(Definition.Name);
				return true;
			}

			var projectName = ChannelManager.VariableServer.System.GetProjectFile().Name;
			var hostConfiguration = ChannelManager.VariableServer.HostConfiguration;
			switch (Definition.ChannelType)
			{
				case ChannelType.OpcUA:
				{
					channelConfig = Definition.ChannelConfigs.GetConfig<OPCUAChannelConfig>();

					// The OPC UA driver gets an XML configuration built from the channel settings,
					// the device URL and the local application data directory; it is looked up
					// under the name "OPCUA".
					var driverConfiguration = channelConfig.ToXMLString(Definition.DeviceUrl,
						hostConfiguration.GetDirectory(DirectoryUtil.SpecialFolder.LocalApplicationData));
					return await LoadDriverAsync(nameof(ProjectFileModel.ChannelType.OpcUA).ToUpper(),
						driverConfiguration, projectName);
				}
				case ChannelType.RaldeRenDriver:
				{
					var driverConfig = Definition.ChannelConfigs.GetConfig<RaldeRenDriverChannelConfig>();
					// Other drivers are looked up by the channel's DeviceId and receive the stored
					// configuration string unchanged.
					return await LoadDriverAsync(Definition.DeviceId, driverConfig.Configuration, projectName);
				}
				// Any other channel type fails to load.
				default:
					return false;
			}
		}

		internal Task ExitCommunicationAsync()
		{
			if (!isCommunicationStarted)
			{
				return Task.CompletedTask;
			}

			// The catch sees only exceptions thrown before the exit task is returned; a fault
			// inside that task reaches whoever awaits it.
			try
			{
				return Driver?.ExitDriverAsync() ?? Task.CompletedTask;
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
					"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, Name,
					"Exit", e.Message);
			}

			return Task.CompletedTask;
		}

		internal DriverClient.DriverClient Driver { get; private set; }

		private async Task<bool> LoadDriverAsync(string driverName, string driverConfiguration, string projectName)
		{
			try
			{
				using var tracker = TraceSource.GetTracker(VariableServerTraceGroups.InitDriver,
					"Load Driver - " + driverName);

				// The driver assembly is searched for relative to the project file's directory.
				var driverFile = DriverFactory.FindAssembly(driverName, Definition.GetProjectFile().Directory);
				TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.LoadDriver,
					"Loading RaldeRen Driver '{0}' from '{1}'", driverName, driverFile);

				// Driver is assigned before initialization; if initialization or anything later
				// throws, the catch resets it to null, so IsDriverNotLoaded becomes true.
				Driver = new DriverClient.DriverClient(DriverFactory.CreateInstance(driverName, driverFile));
				if (!await Driver.InitializeDriverAsync(this, driverConfiguration, projectName).ConfigureAwait(continueOnCapturedContext: false))
				{
					TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
						"Initialize driver at channel {0} failed. Channel is disabled.", Name);
					return false;
				}

				// When the driver exposes a debug configuration, its diagnostics object is
				// registered under the channel name.
				if (Driver?.DriverDebugConfig != null)
				{
					this.ChannelManager.VariableServer.ObjectService.RegisterObject<IDriverDiagnostics>(Driver.DriverDebugConfig.GetDriverDiagnostics(), Name);
				}

				return true;
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
					"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, driverName,
					"LoadDriver", e.Message);
				Driver = null;
			}

			return false;
		}

		private IItemGroup[] GetGroupsAndItemsForDriver(IEnumerable<IVariableObjectInstance> variables)
		{
			if (variables == null)
			{
				return null;
			}
			// One driver group is built per distinct variable group: five variables in groups A,
			// A, B, B, B produce two groups.
			var variableGroups = variables.GroupBy(variable => variable.Group).ToArray();
			if (!variableGroups.Any())
			{
				return null;
			}

			return variableGroups.Select(
				variableGroup =>
				{
					var group = variableGroup.Key;
					// Only groups with the Always activation mode start active; the others wait
					// for ChangeGroupsActiveStateAsync.
					var igtd = new InitItemGroup
					{
						Name = group.Name,
						UpdateRate = group.UpdateRate,
						Active = group.ActivationMode == VariableGroupActivationMode.Always,
					};
					if (variableGroup.Count() >= 0)
					{
						// Disabled variables, internally defined ones and those whose
						// CreateInitItem returns null are left out, so a group can be sent with an
						// empty Items array.
						igtd.Items = variableGroup.Where(item => item.Enabled && !item.IsDefinedInternal)
							.Select(item => item.CreateInitItem()).Where(ii => ii != null).ToArray();
					}
					return igtd;
				}).ToArray();
		}

		public async Task InitGroupsAndItemsAsync(IEnumerable<IVariableObjectInstance> variables)
		{
			using var tracker =
				TraceSource.GetMethodDurationTracker(VariableServerTraceGroups.InitDriver,
					nameof(InitGroupsAndItemsAsync));
			// Without a loaded driver, or with no variables to send, nothing is registered and no
			// group names are recorded.
			if (IsDriverNotLoaded)
			{
				return;
			}

			var iga = GetGroupsAndItemsForDriver(variables);
			if (iga == null)
			{
				return;
			}

			try
			{
				// If the driver returns false or throws, no group names are recorded and no
				// handles are copied, so later activation requests for these groups are filtered
				// out.
				if (!await Driver.AddItemsAsync(iga).ConfigureAwait(continueOnCapturedContext: false))
				{
					TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
						"DataAccess.CannotAddGroupsAndVariables", Definition.DeviceId, Name);
					return;
				}
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
					"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, Name,
					"AddItems", e.Message);
				return;
			}

			// The driver fills in per-item results during AddItemsAsync, so handles are copied
			// only after that call returns true.
			foreach (var itemGroup in iga)
			{
				channelGroupNames.Add(itemGroup.Name);
				foreach (var itemData in itemGroup.Items)
				{
					CopyServerHandles(itemData);
				}
			}
		}

		private void CopyServerHandles(IInitItem item)
		{
			// A failed item is logged and skipped along with all of its structure members.
			if (item.Result != InitSuccess.Success)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.InitDriver,
					"DataAccess.VariableError", item.Address, Definition.DeviceId);
				return;
			}

			// The driver echoes the client handle, which is cast to uint to find the variable; if
			// no variable matches, only the handle copy is skipped and the members are still
			// processed.
			if (ChannelManager.TryGetVariableValueInstance((uint)item.ClientHandle, out var variable))
			{
				variable.ServerHandle = item.ServerHandle;
			}

			// ReSharper disable once InvertIf
			if (!item.Members.IsNullOrEmpty())
			{
				// it is a structure variable element!
				foreach (var itemData in item.Members)
				{
					CopyServerHandles(itemData);
				}
			}
		}

		/// <summary>
		/// Reflects only the state set through ChangeGroupsActiveStateAsync.
		/// </summary>
		internal bool IsActiveGroup(string groupName)
		{
			return activeGroups.Contains(groupName);
		}

		/// <summary>
		/// Changes the active state of the given groups
		/// </summary>
		/// <param name="groupNames">names of the groups to change</param>
		/// <param name="active">the new active state</param>
		internal async Task ChangeGroupsActiveStateAsync(IEnumerable<string> groupNames, bool active)
		{
			// The precondition check, the driver call and the activeGroups update all run under
			// the lock, so concurrent callers cannot interleave on activeGroups.
			using var startGuard = await startLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (!isCommunicationStarted || groupNames == null || IsDriverNotLoaded)
			{
				return;
			}

			try
			{
				// Requested names that are not groups of this channel are dropped: a request for A
				// and X on a channel with groups A and B sends only A.
				var changingChannelGroupNames = groupNames.Where(grpName => channelGroupNames.Contains(grpName)).ToArray();
				// The driver receives one state per name, all equal to the requested value.
				await Driver.ChangeGroupActiveStateAsync(changingChannelGroupNames,
					// ReSharper disable once CoVariantArrayConversion
					changingChannelGroupNames.Select(g => active).ToArray()).ConfigureAwait(continueOnCapturedContext: false);

				// activeGroups changes only after the driver call returns without an exception; if
				// it throws, the set is left unchanged.
				foreach (var grpName in changingChannelGroupNames)
				{
					if (active && !activeGroups.Contains(grpName))
					{
						activeGroups.Add(grpName);
					}

					if (!active && activeGroups.Contains(grpName))
					{
						activeGroups.Remove(grpName);
					}
				}
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CommunicationDriver,
					"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, Name,
					"ChangeGroupActiveState", e.Message);
			}
		}

		private async Task<bool> IsCommunicationStartedAsync()
		{
			// Reads the flag under the same lock StartCommunicationAsync holds while changing it.
			using (await startLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				return isCommunicationStarted;
			}
		}

		internal async Task TransmitActivationBlocksToDriverAsync(IVariableObjectInstance[] activations, IVariableObjectInstance[] deactivations)
		{
			if (IsDriverNotLoaded)
			{
				return;
			}

			// Before the start, the batches are queued rather than sent, and
			// StartCommunicationAsync replays them in arrival order.
			if (!await IsCommunicationStartedAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.CommunicationDriver,
					"Communication of Device Driver " + Name + ":" + DriverName + " is inactive!");
				if (!activations.IsNullOrEmpty())
				{
					Array.ForEach(activations, deferredActivations.Enqueue);
				}

				if (!deactivations.IsNullOrEmpty())
				{
					Array.ForEach(deactivations, deferredDeactivations.Enqueue);
				}

				return;
			}

			// A null or empty list becomes a null MultiActivate, so the driver may receive null
			// for either side or both.
			MultiActivate trueCase = null;
			if (activations != null && activations.Any())
			{
				trueCase = new MultiActivate
				{
					Values = activations.Select(vo => vo.ToActivationData()).ToArray()
				};
			}

			MultiActivate falseCase = null;
			if (deactivations != null && deactivations.Any())
			{
				falseCase = new MultiActivate
				{
					Values = deactivations.Select(vo => vo.ToActivationData()).ToArray()
				};
			}

			try
			{
				await Driver.ChangeItemActiveStatesAsync(trueCase, falseCase).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CommunicationDriver,
					"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, Name,
					"ChangeItemActiveStates Multi", e.Message);
			}
		}

		internal async Task<bool> StartCommunicationAsync()
		{
			using (await startLock.LockAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				// An already started or driverless channel returns true only if it is internal; a
				// second call on a started driver channel returns false and leaves the queues
				// alone.
				if (isCommunicationStarted || IsDriverNotLoaded)
				{
					return Definition?.IsInternChannel ?? false;
				}

				try
				{
					await Driver.StartCommunicationAsync().ConfigureAwait(continueOnCapturedContext: false);
					// If the driver start throws, the flag stays false and queued activations
					// remain waiting for a later successful start.
					isCommunicationStarted = true;
				}
				catch (Exception e)
				{
					TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CommunicationDriver,
						"The driver at channel {0} threw an exception!\r\nFunction: {1} Description: {2}", e, Name,
						"StartCommunication", e.Message);
					return false;
				}
			}

			// This runs after the lock is released because the call takes startLock itself through
			// IsCommunicationStartedAsync.
			await TransmitActivationBlocksToDriverAsync(deferredActivations.FlushToArray(), deferredDeactivations.FlushToArray()).ConfigureAwait(continueOnCapturedContext: false);
			return true;
		}

		/// <summary>
		/// With no channel config this equals Driver.WriteStructElements; with an OPC UA config,
		/// NoSingleStructureElements set to true turns it off regardless of the driver.
		/// </summary>
		internal bool WriteStructureElement => !(channelConfig?.NoSingleStructureElements ?? !Driver.WriteStructElements);

		/// <summary>
		/// Both the config and the driver must allow field-wise writes; a missing config or driver
		/// counts as allowing them.
		/// </summary>
		internal bool WriteArrayElements => (channelConfig?.WriteSingleFieldElements ?? true) && (Driver?.WriteArrayElements ?? true);

		internal bool ReadStructureElement => !(channelConfig?.NoSingleStructureElements ?? !Driver.ReadStructElements);

		internal bool IgnoreBadQualityValue { get; private set; }

		/// <summary>
		/// The per-variable error codes are read from the write data after the driver has processed
		/// it; the method returns null if anything throws.
		/// </summary>
		internal async Task<RemVariableErrorCode[]> WriteValuesAsync(VariableWithValue[] variableWithValues)
		{
			try
			{
				var data = variableWithValues.ToWriteData();
				await Driver.WriteAsync(data).ConfigureAwait(continueOnCapturedContext: false);
				return data.GetVariableErrorCodes();
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CommunicationDriver,
					"DataChannel.WriteValueToDriver", Name, e.Message);
			}

			return null;
		}

		/// <summary>
		/// Blocks the calling thread until the driver write finishes, and returns Failed on any
		/// exception.
		/// </summary>
		public DiagnosticValueSuccess WriteSingleValue(VariableWithValue variableWithValue)
		{
			try
			{
				var data = variableWithValue.ToSingleWriteData();
				Driver.WriteAsync(data).GetAwaiter().GetResult();
				return data.GetDiagnosticValueSuccess();
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CommunicationDriver,
					"DataChannel.WriteValueToDriver", Name, e.Message);
				return DiagnosticValueSuccess.Failed;
			}
		}

		/// <summary>
		/// A null Driver counts as not loaded.
		/// </summary>
		internal bool IsDriverNotLoaded => Driver?.IsNotLoaded ?? true;
		public string Name => Definition.Name;
		public string DriverName => Definition.DeviceId;
		public ChannelManager ChannelManager { get; }

		internal async Task<bool> AsyncReadValuesAsync(Guid operationId, IVariableValueObject[] variables)
		{
			if (IsDriverNotLoaded)
			{
				return false;
			}

			var activeRequest = variables.ToAsyncMultiReadData();
			if (activeRequest == null)
			{
				return false;
			}

			// Returns false without recording anything when the driver is not loaded, there is
			// nothing to read, or the driver rejects the request.
			var (ret, transactionId) = await Driver.BeginReadAsync(activeRequest).ConfigureAwait(false);
			if (!ret)
			{
				return false;
			}

			// TryAdd keeps the first operation id if the driver reuses a transaction id that is
			// still pending.
			pendingAsyncOperations.TryAdd(transactionId, operationId);
			return true;
		}

		internal async Task<IDriverData> ReadValuesAsync(IVariableValueObject[] variables)
		{
			// Returns null when communication has not started, no driver is loaded or there is
			// nothing to read; otherwise it returns the data object the driver has filled.
			if (!isCommunicationStarted || IsDriverNotLoaded)
			{
				return null;
			}

			var data = variables.ToReadData();
			if (data == null)
			{
				return null;
			}
			await Driver.ReadAsync(data).ConfigureAwait(false);
			return data;
		}

		internal async Task<IDriverResult[]> GetFinishedJobsFromDriverAsync()
		{
			try
			{
				// A failure is logged and an empty array is returned, so callers see no finished
				// jobs rather than an error.
				return await Driver.GetResultsAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.CyclicRead,
						string.Format("Get finished jobs from driver failed: {0}", e));
			}

			return Array.Empty<IDriverResult>();
		}

		public async Task<bool> ChangeVariableAddressAsync(int serverHandle, string address)
		{
			// Short-circuits to false without calling the driver when none is loaded.
			return !IsDriverNotLoaded && (await Driver.SetAddressAsync(serverHandle, address).ConfigureAwait(false) == InitSuccess.Success);
		}

		/// <summary>
		/// remove a transaction id
		/// </summary>
		/// <param name="transactionId"></param>
		/// <param name="operationId"></param>
		/// <returns>true when transaction id was assigned with an operation</returns>
		public bool TryRemoveTransactionId(int transactionId, out Guid operationId)
		{
			return pendingAsyncOperations.TryRemove(transactionId, out operationId);
		}

		public DiagnosticDriverInfo GetDiagnosticDriverInfo()
		{
			// Driver is null for internal and disabled channels and after a load that threw, and
			// all of these are described as internal channels.
			if (Driver == null)
			{
				return new DiagnosticDriverInfo{ Name = DriverName, Description = "internal channel"};
			}

			return new DiagnosticDriverInfo
			{
				Name = DriverName,
				Description = "RaldeRen Driver Interface Version:" + Driver.InterfaceVersion,
				ReadArrayElements = Driver.ReadArrayElements,
				ReadStructBranches = Driver.ReadStructBranches,
				ReadStructElements = Driver.ReadStructElements,
				SupportStructures = Driver.SupportStructures,
				Version = Driver.DriverVersion,
				SupportMultiThreading = Driver.SupportMultiThreading,
				WriteArrayElements = WriteArrayElements,
				WriteBits = Driver.WriteBits,
				WriteStructBranches = Driver.WriteStructBranches,
				WriteStructElements = Driver.WriteStructElements,
			};
		}
	}
}
