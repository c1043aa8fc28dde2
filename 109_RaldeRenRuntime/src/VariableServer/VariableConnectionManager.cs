/*
 * Keeps one shared list of variable connections, looked up by name or by handle, through which
 * internal callbacks subscribe to variables on a variable server; reads and writes are served from
 * a connection's current value or go to that server. Adding a client creates the connection if
 * needed and attaches its handle when AddClient asks for it. Releasing detaches the handle and
 * drops the connection once RemoveClient reports none left. StartAsync registers the change
 * handler, which routes server pushes to matching connections, then attaches and reads inactive
 * connections and fires their initial events. Successful writes are fed back into the connection
 * as value changes.
 */
namespace RaldeRen.Runtime.VariableServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.RuntimeManagement;

public class VariableConnectionManager : IVariableConnectionManager
{
	internal static DebugTraceSource<VariableConnectionManagerDebugFlags> TraceSource = new DebugTraceSource<VariableConnectionManagerDebugFlags>(nameof(VariableConnectionManager));
	/// <summary>
	/// Sole store of connections; lookups by name or handle that find nothing are treated as null
	/// throughout, meaning "not connected".
	/// </summary>
	private readonly VariableConnectionList variableConnections = new VariableConnectionList();

	internal VariableConnectionManager(IVariableServer variableServer)
	{
		// Each manager gets a fresh ClientId, which is the key for every attach, detach and
		// change-handler registration made on the server.
		this.ClientInfo = new RemClientInformation
		{
			CurrentUser = ServerSideConstants.UserName,
			ProjectName = "internal",
			ClientId = Guid.NewGuid(),
			CurrentLcid = 1031,
			MachineName = ServerSideConstants.MachineName
		};
		this.VariableServer = variableServer;
	}

	public RemClientInformation ClientInfo { get; }

	public bool IsRunning { get; private set; }

	public IVariableServer VariableServer { get; }

	/// <summary>
	/// AddClient returns the connection's handle and whether the server must be told; only in that
	/// case is a single-handle attach sent before the handle is returned.
	/// </summary>
	public async Task<uint> AddConnectionAsync(string variableName, IValueChangeCallback objectReference)
	{
		using (VariableConnectionManager.TraceSource.GetTracker(VariableConnectionManagerDebugFlags.AddConnection, "AddConnection"))
		{
			VariableConnection variableConnection = variableConnections.GetOrAdd(variableName, delegate(string varName)
			{
				VariableConnectionManager.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableConnectionManagerDebugFlags.AddConnection, "Create internal variable connection on variable " + varName);
				return new VariableConnection(this, varName);
			});
			if (variableConnection == null)
			{
				// Zero is the "no connection" result for callers.
				return 0u;
			}
			VariableConnectionManager.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableConnectionManagerDebugFlags.AddConnection, "Add internal client connection to " + variableConnection.VariableName);
			var (variableHandle, attach) = variableConnection.AddClient(objectReference);
			if (attach)
			{
				await VariableServer.AttachAsync(ClientInfo.ClientId, new uint[1] { variableHandle }).ConfigureAwait(continueOnCapturedContext: false);
			}
			return variableHandle;
		}
	}

	/// <summary>
	/// Returned handles follow the order of variableNames; one attach call covers every connection
	/// whose AddClient result asked for it.
	/// </summary>
	public async Task<uint[]> AddConnectionsAsync(string[] variableNames, IValueChangeCallback clientReference)
	{
		using (VariableConnectionManager.TraceSource.GetTracker(VariableConnectionManagerDebugFlags.AddConnection, "AddConnection"))
		{
			var connections = (from variableName in variableNames
				select variableConnections.GetOrAdd(variableName, delegate(string varName)
				{
					VariableConnectionManager.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableConnectionManagerDebugFlags.AddConnection, "Create internal variable connection on variable " + varName);
					return new VariableConnection(this, varName);
				})).ToArray();
			// An empty name list returns early, so no server call is made.
			if (connections.IsNullOrEmpty())
			{
				return Array.Empty<uint>();
			}
			var addResults = connections.Select(delegate(VariableConnection c)
			{
				VariableConnectionManager.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableConnectionManagerDebugFlags.AddConnection, "Add internal client connection to " + c.VariableName);
				return c.AddClient(clientReference);
			}).ToArray();
			// This call is made even when no AddClient result asked to attach, with an empty
			// handle array.
			await VariableServer.AttachAsync(ClientInfo.ClientId, (from c in addResults
				where c.Attach
				select c.VariableHandle).ToArray()).ConfigureAwait(continueOnCapturedContext: false);
			return (from c in addResults
				select c.VariableHandle).ToArray();
		}
	}

	/// <summary>
	/// Reads the whole value as a long and tests one bit, e.g. state 5 (binary 101) with nBit 2
	/// gives true.
	/// </summary>
	public async Task<bool> GetBitAsync(string variableName, int nBit)
	{
		return (await GetStateAsync(variableName).ConfigureAwait(continueOnCapturedContext: false)).GetBit(nBit);
	}

	public async Task<bool> GetBitAsync(uint itemHandle, int nBit)
	{
		return (await GetStateAsync(itemHandle).ConfigureAwait(continueOnCapturedContext: false)).GetBit(nBit);
	}

	/// <summary>
	/// The value must convert to long through Convert.ToInt64, e.g. true becomes 1; non-numeric
	/// values make the conversion throw.
	/// </summary>
	public async Task<long> GetStateAsync(string variableName)
	{
		return Convert.ToInt64(await GetValueAsync(variableName).ConfigureAwait(continueOnCapturedContext: false));
	}

	public async Task<long> GetStateAsync(uint variableHandle)
	{
		return Convert.ToInt64(await GetValueAsync(variableHandle).ConfigureAwait(continueOnCapturedContext: false) ?? 0);
	}

	/// <summary>
	/// A name without a connection is resolved to a handle and read from the server; a connection
	/// without a value is first filled by an uncached read.
	/// </summary>
	public async Task<object> GetValueAsync(string variableName)
	{
		VariableConnection variableConnection = variableConnections[variableName];
		if (variableConnection == null)
		{
			return await ReadValueAsync(VariableServer.GetVariableHandles(new string[1] { variableName }).FirstOrDefault()).ConfigureAwait(continueOnCapturedContext: false);
		}
		if (!variableConnection.HasValue)
		{
			VariableValue variableValue = await GetVariableValueAsync(variableConnection.VariableHandle, avoidCache: true);
			await variableConnection.SetValueAsync(variableValue);
		}
		VariableValue currentValue = variableConnection.GetCurrentValue();
		// Any quality other than Good throws here, with the connection's name, timestamp and
		// quality.
		if (currentValue.Quality.Main != MainQuality.Good)
		{
			throw new InvalidVariableValueException(variableConnection.VariableName, currentValue.Timestamp, currentValue.Quality);
		}
		return currentValue.Value;
	}

	/// <summary>
	/// Unlike the name overload, no missing value is loaded first, and only Bad quality throws;
	/// other non-Good qualities still return the value.
	/// </summary>
	public async Task<object> GetValueAsync(uint variableHandle)
	{
		VariableConnection variableConnection = variableConnections[variableHandle];
		if (variableConnection == null)
		{
			return await ReadValueAsync(variableHandle).ConfigureAwait(continueOnCapturedContext: false);
		}
		VariableValue currentValue = variableConnection.GetCurrentValue();
		if (currentValue.Quality.Main == MainQuality.Bad)
		{
			throw new InvalidVariableValueException(variableConnection.VariableName, currentValue.Timestamp, currentValue.Quality);
		}
		return currentValue.Value;
	}

	/// <summary>
	/// With avoidCache false, values of connected names come first, then server values for the
	/// rest, so results do not follow input order and failed server reads are silently left out;
	/// with avoidCache true everything is read from the server and null means that read failed or
	/// returned nothing.
	/// </summary>
	public async Task<IEnumerable<VariableValue>> GetVariableValuesAsync(IEnumerable<string> variableFullNames, bool avoidCache)
	{
		string[] names = variableFullNames as string[] ?? variableFullNames.ToArray();
		if (!avoidCache)
		{
			List<VariableValue> resultValue = (from connection in names.Select((string varName) => variableConnections[varName]).Where((VariableConnection connection) => connection != null)
				select connection.GetCurrentValue()).ToList();
			// The server is asked even when every name has a connection, with an empty name array.
			RemReadVariableValuesResult remReadVariableValuesResult = await VariableServer.ReadAsync(ClientInfo, names.Where((string varName) => !variableConnections.Contains(varName)).ToArray(), avoidCache: false, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
			if (remReadVariableValuesResult.Succeeded && remReadVariableValuesResult.VariableValues.Length != 0)
			{
				resultValue.AddRange(remReadVariableValuesResult.VariableValues.Select((RemVariableValue variableValue) => variableValue.ToVariableValue()));
			}
			return resultValue;
		}
		RemReadVariableValuesResult uncachedReadResult = await VariableServer.ReadAsync(ClientInfo, names, avoidCache: true, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		if (uncachedReadResult.Succeeded && uncachedReadResult.VariableValues.Length != 0)
		{
			return uncachedReadResult.VariableValues.Select((RemVariableValue variableValue) => variableValue.ToVariableValue());
		}
		return null;
	}

	/// <summary>
	/// Same rules as the name overload, with connections looked up by handle.
	/// </summary>
	public async Task<IEnumerable<VariableValue>> GetVariableValuesAsync(IEnumerable<uint> variableHandles, bool avoidCache)
	{
		uint[] handles = variableHandles as uint[] ?? variableHandles.ToArray();
		if (!avoidCache)
		{
			List<VariableValue> resultValue = (from connection in handles.Select((uint variableHandle) => variableConnections[variableHandle]).Where((VariableConnection connection) => connection != null)
				select connection.GetCurrentValue()).ToList();
			RemReadVariableValuesResult remReadVariableValuesResult = await VariableServer.ReadAsync(ClientInfo, handles.Where((uint handle) => !variableConnections.Contains(handle)).ToArray(), avoidCache: false, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
			if (remReadVariableValuesResult.Succeeded && remReadVariableValuesResult.VariableValues.Length != 0)
			{
				resultValue.AddRange(remReadVariableValuesResult.VariableValues.Select((RemVariableValue variableValue) => variableValue.ToVariableValue()));
			}
			return resultValue;
		}
		RemReadVariableValuesResult uncachedReadResult = await VariableServer.ReadAsync(ClientInfo, handles, avoidCache: true, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		if (uncachedReadResult.Succeeded && uncachedReadResult.VariableValues.Length != 0)
		{
			return uncachedReadResult.VariableValues.Select((RemVariableValue variableValue) => variableValue.ToVariableValue());
		}
		return null;
	}

	public Task<VariableValue> GetVariableValueAsync(string variableName, bool avoidCache)
	{
		// A name the server returns no handle for becomes handle 0, which the handle overload then
		// reads from the server.
		uint variableHandle = VariableServer.GetVariableHandles(new string[1] { variableName }).FirstOrDefault();
		return GetVariableValueAsync(variableHandle, avoidCache);
	}

	public async Task<VariableValue> GetVariableValueAsync(uint variableHandle, bool avoidCache)
	{
		VariableConnection connection = variableConnections[variableHandle];
		if (connection != null && !avoidCache)
		{
			VariableValue currentValue = connection.GetCurrentValue();
			// Only quality, timestamp and value are copied, so VariableHandle and Error keep their
			// defaults in the cached result.
			return new VariableValue
			{
				Quality = currentValue.Quality,
				Timestamp = currentValue.Timestamp,
				Value = currentValue.Value
			};
		}
		RemReadVariableValuesResult remReadVariableValuesResult = await VariableServer.ReadAsync(ClientInfo, new uint[1] { variableHandle }, avoidCache, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		// SingleOrDefault throws if the server returns more than one value for the single handle.
		RemVariableValue remVariableValue = remReadVariableValuesResult.VariableValues.SingleOrDefault();
		if (!remReadVariableValuesResult.Succeeded || remVariableValue == null)
		{
			// A failed read or missing value is reported as a bad handle, formatted as eight hex
			// digits.
			throw new ArgumentException($"Invalid variable Handle (0x{variableHandle:x8})");
		}
		return remVariableValue.ToVariableValue();
	}

	public Task ReleaseConnectionAsync(string variableName, IValueChangeCallback objectReference)
	{
		// An unknown name yields a null connection, which the release helper ignores.
		VariableConnection variableConnection = variableConnections[variableName];
		return ReleaseVariableConnectionAsync(variableConnection, objectReference);
	}

	public Task ReleaseConnectionAsync(uint itemHandle, IValueChangeCallback objectReference)
	{
		VariableConnection variableConnection = variableConnections[itemHandle];
		return ReleaseVariableConnectionAsync(variableConnection, objectReference);
	}

	public Task SetBitAsync(string variableName, int nBit, bool bOnOff, RemChangeSources changeSources)
	{
		// The bit is written by building a bit-level address from the variable name and bit number
		// and writing a bool to that address.
		VariableAddressInfo variableAddressInfo = new VariableAddressInfo(variableName);
		variableAddressInfo.SetBitNo(nBit);
		return SetValueAsync(variableAddressInfo.FormattedName, bOnOff, changeSources);
	}

	public Task SetValueAsync(string variableName, object newValue, RemChangeSources changeSources)
	{
		// An unconnected name is resolved through the server, giving handle 0 when it returns
		// none.
		VariableConnection variableConnection = variableConnections?[variableName];
		if (variableConnection == null)
		{
			return WriteValueAsync(VariableServer.GetVariableHandles(new string[1] { variableName }).FirstOrDefault(), newValue, changeSources);
		}
		return WriteValueAsync(variableConnection.VariableHandle, newValue, changeSources);
	}

	public Task SetValueAsync(uint variableHandle, object newValue, RemChangeSources changeSources)
	{
		return WriteValueAsync(variableHandle, newValue, changeSources);
	}

	public async Task<RemWriteVariableValuesResult> SetVariableValuesAsync(IEnumerable<RemValueWithFullName> variableValue)
	{
		// Without a server, a failed result is built with one error entry per input value, each
		// with code -1 and handle 0.
		if (VariableServer == null)
		{
			return new RemWriteVariableValuesResult
			{
				Succeeded = false,
				ErrorCodes = variableValue.Select((RemValueWithFullName vv) => new RemVariableErrorCode
				{
					ErrorCode = (RemVariableValueErrorCode)(-1),
					VariableHandle = 0u
				}).ToArray()
			};
		}
		// Unlike WriteValuesAsync, the result goes back to the caller unchanged and no connection
		// is updated.
		RemWriteVariableValuesResult remWriteVariableValuesResult = await VariableServer.WriteAsync(ClientInfo, variableValue.ToArray(), useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		if (!remWriteVariableValuesResult.Succeeded)
		{
			RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.Write, "Write value failed");
		}
		return remWriteVariableValuesResult;
	}

	public async Task<RemWriteVariableValuesResult> SetVariableValuesAsync(IEnumerable<RemValueHandle> variableValue)
	{
		if (VariableServer == null)
		{
			return new RemWriteVariableValuesResult
			{
				Succeeded = false,
				ErrorCodes = variableValue.Select((RemValueHandle vv) => new RemVariableErrorCode
				{
					ErrorCode = (RemVariableValueErrorCode)(-1),
					VariableHandle = 0u
				}).ToArray()
			};
		}
		RemWriteVariableValuesResult remWriteVariableValuesResult = await VariableServer.WriteAsync(ClientInfo, variableValue.ToArray(), useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		if (!remWriteVariableValuesResult.Succeeded)
		{
			RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.Write, "Write value failed");
		}
		return remWriteVariableValuesResult;
	}

	public async Task StartAsync()
	{
		// The flag is set before the change handler is registered, and a missing server skips
		// registration but still runs the inactive-connection update.
		IsRunning = true;
		IVariableServer variableServer = VariableServer;
		if (variableServer != null)
		{
			await variableServer.RegisterChangeHandlerAsync(ClientInfo.ClientId, OnRegisteredValuesChangedAsync).ConfigureAwait(continueOnCapturedContext: false);
		}
		await UpdateInactiveConnectionsAsync().ConfigureAwait(continueOnCapturedContext: false);
	}

	/// <summary>
	/// Only clears the flag; the change handler and server attachments stay in place.
	/// </summary>
	public Task StopAsync()
	{
		IsRunning = false;
		return Task.CompletedTask;
	}

	public async Task UpdateInactiveConnectionsAsync()
	{
		// Handles of all connections not yet active are attached and read in one call.
		uint[] variableHandles = (from connection in variableConnections
			where !connection.Active
			select connection.VariableHandle).ToArray();
		try
		{
			RemReadVariableValuesResult remReadVariableValuesResult = await VariableServer.AttachAndReadAsync(ClientInfo, variableHandles, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
			if (!remReadVariableValuesResult.Succeeded)
			{
				// A failed result is only traced; whatever values it carries are still applied
				// below.
				TraceSource.TraceError(VariableConnectionManagerDebugFlags.AddConnection, "AttachAndReadAsync did not Succeed");
			}
			// Values whose handle has no connection, or that are null, are skipped; the rest
			// become initial values in parallel.
			await Task.WhenAll(from itm in remReadVariableValuesResult.VariableValues
				where itm != null && variableConnections.Contains(itm.VariableHandle)
				select variableConnections[itm.VariableHandle].SetInitialValueAsync(itm, true)).ConfigureAwait(continueOnCapturedContext: false);
			// Initial events go out for every connection in the list, not only the ones just read.
			FireInitialEvents();
		}
		catch (Exception ex)
		{
			// Errors, including the server call throwing, are traced and not rethrown.
			TraceSource.Write(ex);
		}
	}

	internal void FireInitialEvents()
	{
		foreach (VariableConnection variableConnection in variableConnections)
		{
			// Each send is started without awaiting; failures are routed to the trace source.
			variableConnection.SendInitialChangeAsync().HandleErrors(TraceSource);
		}
	}

	/// <summary>
	/// Returns at once: the changes are applied on the thread pool, all in parallel, and changes
	/// for handles without a connection are dropped.
	/// </summary>
	private void OnRegisteredValuesChangedAsync(RemVariableValueChange[] valueChanges)
	{
		Task.Run(() => Task.WhenAll((from a in valueChanges.Select((RemVariableValueChange variableValueChange) => new
			{
				variableValueChange,
				variableConnection = variableConnections?[variableValueChange.VariableHandle]
			}).Where(a => a.variableConnection != null)
			select a.variableConnection.SetValueChangeAsync(a.variableValueChange)).ToArray())).HandleErrors(TraceSource);
	}

	private async Task<object> ReadValueAsync(uint variableHandle)
	{
		RemReadVariableValuesResult remReadVariableValuesResult = await VariableServer.ReadAsync(ClientInfo, new uint[1] { variableHandle }, avoidCache: false, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
		// A failed read or an empty result is reported as an invalid handle.
		if (!remReadVariableValuesResult.Succeeded || remReadVariableValuesResult.VariableValues.Length < 1)
		{
			throw new ArgumentException($"Invalid variable Handle (0x{variableHandle:x8})");
		}
		ThrowIfInvalidVariableValue(variableHandle, remReadVariableValuesResult.VariableValues[0].Timestamp, new DataQuality(remReadVariableValuesResult.VariableValues[0].Quality), (int)remReadVariableValuesResult.VariableValues[0].ErrorCode);
		return remReadVariableValuesResult.VariableValues[0].Value;
	}

	private async Task ReleaseVariableConnectionAsync(VariableConnection connection, IValueChangeCallback objectReference)
	{
		// When RemoveClient returns zero or less, the handle is detached and the connection
		// removed, so a later add builds a new connection.
		if (connection != null && connection.RemoveClient(objectReference) <= 0)
		{
			await VariableServer.DetachAsync(ClientInfo.ClientId, new uint[1] { connection.VariableHandle }).ConfigureAwait(continueOnCapturedContext: false);
			variableConnections.Remove(connection);
		}
	}

	private void ThrowIfInvalidVariableValue(uint variableHandle, DateTime timestamp, DataQuality quality, int errorCode)
	{
		// A negative error code is checked first so the exception carries it; otherwise any
		// non-Good quality throws, naming the variable as the server reports it.
		if (errorCode < 0)
		{
			throw new InvalidVariableValueException(VariableServer.GetVariableNames(new uint[1] { variableHandle }).FirstOrDefault(), timestamp, quality, errorCode);
		}
		if (quality.Main != MainQuality.Good)
		{
			throw new InvalidVariableValueException(VariableServer.GetVariableNames(new uint[1] { variableHandle }).FirstOrDefault(), timestamp, quality);
		}
	}

	/// <summary>
	/// Writes the values, traces per-handle failures, and pushes each successful write into its
	/// connection as a change with Good quality, the current time and this manager's user and
	/// machine; exceptions are traced, so callers of SetValueAsync do not see write failures.
	/// </summary>
	public async Task WriteValuesAsync(RemValueHandle[] valueHandles)
	{
		if (VariableServer == null)
		{
			return;
		}
		try
		{
			RemWriteVariableValuesResult remWriteVariableValuesResult = await VariableServer.WriteAsync(ClientInfo, valueHandles, useSyncDriverFunction: true).ConfigureAwait(continueOnCapturedContext: false);
			// A null result or one without error codes ends the method with no connection updates.
			if (remWriteVariableValuesResult?.ErrorCodes == null)
			{
				return;
			}
			Dictionary<uint, RemValueHandle> valueHandleDictionary = new Dictionary<uint, RemValueHandle>(valueHandles.Length);
			foreach (RemValueHandle remValueHandle in valueHandles)
			{
				// Later entries for the same handle replace earlier ones, e.g. two values for
				// handle 7 leave only the second to be pushed.
				valueHandleDictionary[remValueHandle.VariableHandle] = remValueHandle;
			}
			foreach (RemVariableErrorCode remVariableErrorCode in remWriteVariableValuesResult.ErrorCodes)
			{
				// Zero marks success; any other code is traced and that handle is skipped.
				if (remVariableErrorCode.ErrorCode != 0)
				{
					VariableConnectionManager.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableConnectionManagerDebugFlags.Write, $"Write value failed, error: {remVariableErrorCode.ErrorCode} handel ({remVariableErrorCode.VariableHandle})");
					continue;
				}
				VariableConnection variableConnection = variableConnections[remVariableErrorCode.VariableHandle];
				RemValueHandle value;
				if (variableConnection != null && valueHandleDictionary.TryGetValue(remVariableErrorCode.VariableHandle, out value))
				{
					await variableConnection.SetValueChangeAsync(new RemVariableValueChange
					{
						ChangeSource = value.ChangeSource,
						UserName = ClientInfo.CurrentUser,
						ClientMachine = ClientInfo.MachineName,
						VariableHandle = remVariableErrorCode.VariableHandle,
						ErrorCode = remVariableErrorCode.ErrorCode,
						Quality = (ushort)DataQuality.Good,
						Timestamp = FastDateTime.Now,
						Value = value.Value
					}).ConfigureAwait(continueOnCapturedContext: false);
				}
			}
		}
		catch (Exception ex)
		{
			TraceSource.Write(ex);
		}
	}

	private Task WriteValueAsync(uint variableHandle, object value, RemChangeSources changeSources)
	{
		return WriteValuesAsync(new RemValueHandle[1]
		{
			new RemValueHandle
			{
				VariableHandle = variableHandle,
				Value = value,
				ChangeSource = changeSources
			}
		});
	}
}
