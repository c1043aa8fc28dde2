/*
 * Keeps a registry of Communicator objects keyed by client id and hands them out, replaces them
 * and removes them, either by id or by access-mode category. Each change and read of the registry
 * holds the SyncRoot of the keyed collection. Two fixed client records, one diagnostic and one for
 * extensions, each get a single communicator, built on first request and reused after that. Every
 * communicator added is hooked to forward its ServerTerminated event through this collection and
 * to broadcast via SendCallbackToOthers, and removal unhooks both. Removal does not dispose, but
 * Dispose disposes whatever is still registered and clears the registry.
 */
using static RaldeRen.Runtime.ServerAdapter;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Server;

namespace RaldeRen.Runtime.Mdb
{
	internal class CommunicatorCollection : IDisposable, IEnumerable<Communicator>, IDataCacheHandler
	{
		#region KeyedComminicatorCollection
		/// <summary>
		/// Keying on ClientId lets Contains, the indexer and Remove work by Guid. Adding a second
		/// communicator with a ClientId already present throws ArgumentException.
		/// </summary>
		private class KeyedCommunicatorCollection : KeyedCollection<Guid, Communicator>
		{
			protected override Guid GetKeyForItem(Communicator item)
			{
				return item.ClientId;
			}
		}
		#endregion

		/// <summary>
		/// Counts communicators that are neither Diagnostic nor OpcUaServer and are not the
		/// extensions client.
		/// </summary>
		public int RaldeRenCount { get { lock (((ICollection)communicators).SyncRoot) return communicators.Count(IsRaldeRenCommunicator); } }
		public int DiagnosticCount { get { lock (((ICollection)communicators).SyncRoot) return communicators.Count(com => com.AccessMode == RemClientAccessMode.Diagnostic); } }
		/// <summary>
		/// Uses the narrower Full/Viewer/LocalWindow test, so this can be false while RaldeRenCount
		/// is nonzero, for example with only other non-diagnostic modes present.
		/// </summary>
		public bool HasRaldeRenClient { get { lock (((ICollection)communicators).SyncRoot) return communicators.Any(IsRaldeRenFullCommunicator); } }
		public bool HasDiagnosticClient { get { lock (((ICollection)communicators).SyncRoot) return communicators.Any(com => com.AccessMode == RemClientAccessMode.Diagnostic); } }

		private readonly KeyedCommunicatorCollection communicators = new KeyedCommunicatorCollection();
		private bool disposed;

		public event EventHandler<ServerTerminatedEventArgs> ServerTerminated;

		/// <summary>
		/// Its Guid is new for each collection instance, so only one communicator per instance can
		/// sit under this id.
		/// </summary>
		private readonly RemClientInformation diagnosticClient = new RemClientInformation()
		{
			ClientId = Guid.NewGuid(),
			MachineName = string.Empty,
			AccessMode = RemClientAccessMode.Diagnostic,
			ProjectName = string.Empty,
			CurrentUser = string.Empty
		};

		public CommunicatorCollection() { }

		/// <summary>
		/// The clientInfo argument only feeds the trace message. The communicator is always built
		/// from the fixed diagnosticClient record, so repeated calls return the same instance until
		/// it is removed.
		/// </summary>
		internal Communicator GetOrAddDiagnosticCommunicator(ClientInfo clientInfo)
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(diagnosticClient.ClientId))
				{
					return communicators[diagnosticClient.ClientId];
				}
				else
				{
					TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeAdapterTraceGroups.SystemStartup, "CreateDiagnosticCommunicator => Client {0}", clientInfo.Id);
					return CreateAndAddCommunicator(diagnosticClient);
				}
			}
		}

		/// <summary>
		/// Its AccessMode is Diagnostic, so this communicator is left out of enumeration and
		/// SendCallbackToOthers. The IsRaldeRen helpers also exclude it by id. The calling assembly
		/// used for Version is the one that triggers field initialization.
		/// </summary>
		private readonly RemClientInformation extensionsClient = new RemClientInformation()
		{
			ClientId = Guid.NewGuid(),
			MachineName = Environment.MachineName,
			AccessMode = RemClientAccessMode.Diagnostic,
			ProjectName = "Project Server Extension",
			CurrentUser = string.Empty,
			Version = VersionInfo.GetRuntimeVersion(Assembly.GetCallingAssembly())
		};

		internal RemClientInformation ExtensionsClient { get { return extensionsClient; } }

		internal Communicator GetOrAddExtensionsCommunicator()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(extensionsClient.ClientId))
				{
					return communicators[extensionsClient.ClientId];
				}
				else
				{
					TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeAdapterTraceGroups.SystemStartup, "CreateExtensionsCommunicator");
					return CreateAndAddCommunicator(extensionsClient);
				}
			}
		}

		/// <summary>
		/// Detaches the communicator without disposing it and passes it back through the out
		/// parameter. Returns false with null when none exists.
		/// </summary>
		internal bool TryRemoveDiagnosticCommunicator(ClientInfo clientInfo, out Communicator communicator)
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(diagnosticClient.ClientId))
				{
					communicator = communicators[diagnosticClient.ClientId];
					return TryRemoveCommunicator(communicator);
				}
				communicator = null;
				return false;
			}
		}

		internal bool TryRemoveExtensionCommunicator(out Communicator communicator)
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(extensionsClient.ClientId))
				{
					communicator = communicators[extensionsClient.ClientId];
					return TryRemoveCommunicator(communicator);
				}
				communicator = null;
				return false;
			}
		}

		/// <summary>
		/// An existing communicator with the same id is unhooked and disposed before the new one is
		/// added, which keeps the keyed Add from throwing on a duplicate key.
		/// </summary>
		internal Communicator CreateNewCommunicator(RemClientInformation clientInfo)
		{
			TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeAdapterTraceGroups.SystemStartup, string.Format("Create new communicator => Client {0}[{1}]/{2}", clientInfo.ClientId, clientInfo.MachineName, clientInfo.AccessMode));
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(clientInfo.ClientId))
				{
					var communicator = communicators[clientInfo.ClientId];
					TryRemoveCommunicator(communicator);
					communicator.Dispose();
				}
				return CreateAndAddCommunicator(clientInfo);
			}
		}

		internal Communicator GetDefaultCommunicator()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				// KeyedCollection keeps insertion order, so this is the earliest added Full,
				// Viewer or LocalWindow communicator, or null.
				return communicators.FirstOrDefault(IsRaldeRenFullCommunicator);
			}
		}

		/// <summary>
		/// Returns true only when a communicator is found and IsRunning. The out value is still set
		/// when it exists but is not running. For example, a null guid with no full communicator
		/// yields null and false.
		/// </summary>
		internal bool TryGetRunningCommunicator(Guid? guid, out Communicator communicator)
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (!guid.HasValue)
				{
					// when no GUID is given: return default communicator if it exists
					communicator = communicators.FirstOrDefault(IsRaldeRenFullCommunicator);
				}
				else if (communicators.Contains(guid.Value))
				{
					communicator = communicators[guid.Value];
				}
				else
				{
					communicator = null;
					return false;
				}

				return communicator?.IsRunning ?? false;
			}
		}

		/// <summary>
		/// With excludeDiagnostic true, a Diagnostic communicator stays registered and null is
		/// returned. The removed communicator is not disposed, so the caller takes it over.
		/// </summary>
		internal Communicator RemoveCommunicator(Guid guid, bool excludeDiagnostic)
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				if (communicators.Contains(guid))
				{
					var communicator = communicators[guid];
					if (excludeDiagnostic && communicator.AccessMode == RemClientAccessMode.Diagnostic)
					{
						return null; // ignore
					}
					TryRemoveCommunicator(communicator);
					TraceSource.WriteLine(DebugTraceLevel.Info, RuntimeAdapterTraceGroups.SystemShutdown, "RemoveCommunicator => Client {0}", guid);
					return communicator;
				}
			}
			return null;
		}

		private bool IsRaldeRenCommunicator(Communicator com)
		{
			return com.AccessMode != RemClientAccessMode.Diagnostic &&
				com.AccessMode != RemClientAccessMode.OpcUaServer &&
				extensionsClient.ClientId != com.ClientId;
		}

		private bool IsRaldeRenFullCommunicator(Communicator itm)
		{
			return (itm.AccessMode == RemClientAccessMode.Full || itm.AccessMode == RemClientAccessMode.Viewer || itm.AccessMode == RemClientAccessMode.LocalWindow) &&
				extensionsClient.ClientId != itm.ClientId;
		}

		internal IEnumerable<Communicator> RemoveOpcUaCommunicators()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				// ToArray takes a snapshot first, so removing items does not modify the collection
				// while it is being enumerated. The returned communicators are not disposed.
				var items = communicators.Where(comHandler => comHandler.AccessMode == RemClientAccessMode.OpcUaServer).ToArray();
				foreach (var item in items)
				{
					TryRemoveCommunicator(item);
				}
				return items;
			}
		}

		internal IEnumerable<Communicator> RemoveRaldeRenCommunicators()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				var items = communicators.Where(IsRaldeRenCommunicator).ToArray();
				foreach (var item in items)
				{
					TryRemoveCommunicator(item);
				}
				return items;
			}
		}

		/// <summary>
		/// Recipients are copied under the lock, and sendAction then runs without the lock held.
		/// Recipients exclude the source client and every Diagnostic-mode communicator, including
		/// the extensions one.
		/// </summary>
		internal void SendCallbackToOthers(Guid source, Action<Communicator> sendAction)
		{
			Communicator[] toNotify;
			lock (((ICollection)communicators).SyncRoot)
			{
				toNotify = communicators.Where(
					comHandler => comHandler.ClientId != source && comHandler.AccessMode != RemClientAccessMode.Diagnostic).ToArray();
			}

			foreach (var comHandler in toNotify)
			{
				sendAction?.Invoke(comHandler);
			}
		}

		/// <summary>
		/// Callers hold the lock. Each new communicator is wired to forward termination and to
		/// broadcast back through this collection.
		/// </summary>
		private Communicator CreateAndAddCommunicator(RemClientInformation clientInformation)
		{
			var newCommunicator = new Communicator(this, clientInformation);
			newCommunicator.ServerTerminated += Communicator_ServerTerminated;
			newCommunicator.SendCallbackToOthersAction = SendCallbackToOthers;
			communicators.Add(newCommunicator);
			return newCommunicator;
		}

		/// <summary>
		/// Callers hold the lock. A null or unregistered communicator returns false and its
		/// handlers are left untouched.
		/// </summary>
		private bool TryRemoveCommunicator(Communicator communicator)
		{
			if (communicator != null && communicators.Remove(communicator.ClientId))
			{
				communicator.ServerTerminated -= Communicator_ServerTerminated;
				communicator.SendCallbackToOthersAction = null;
				return true;
			}

			return false;
		}

		private void Communicator_ServerTerminated(object sender, EventArgs e)
		{
			// If sender is not a Communicator, the event still fires with a null Communicator.
			ServerTerminated?.Invoke(this, new ServerTerminatedEventArgs { Communicator = sender as Communicator });
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A repeat call returns here, so communicators are disposed only once.
			if (disposed)
			{
				return;
			}

			lock (((ICollection)communicators).SyncRoot)
			{
				foreach (var com in communicators)
				{
					// Unhooking first means a ServerTerminated raised during the communicator's
					// own Dispose is not forwarded.
					com.ServerTerminated -= Communicator_ServerTerminated;
					com.Dispose();
				}
				communicators.Clear();
			}

			disposed = true;
		}

		public IEnumerator<Communicator> GetEnumerator()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				// Returns an enumerator over an array snapshot, so callers iterate without holding
				// the lock and without seeing Diagnostic-mode communicators.
				return communicators.Where(comHandler => comHandler.AccessMode != RemClientAccessMode.Diagnostic).ToArray().AsEnumerable().GetEnumerator();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			lock (((ICollection)communicators).SyncRoot)
			{
				return communicators.Where(comHandler => comHandler.AccessMode != RemClientAccessMode.Diagnostic).ToArray().GetEnumerator();
			}
		}

		#region Caches

		/// <summary>
		/// The caches below are per collection instance, so every communicator registered here
		/// shares them. Each DataCache is given the selectors it uses to get an item's index and
		/// name.
		/// </summary>
		public ConcurrentDictionary<string, uint> Items { get; } = new ConcurrentDictionary<string, uint>();
		public DataCache<Server.Communicator.Archive, int> Archives { get; } = new DataCache<Server.Communicator.Archive, int> { GetIndexFunc = ag => ag.nID, GetNameFunc = ag => ag.strName };
		public DataCache<Server.Communicator.AlarmClass, int> AlarmClasses { get; } = new DataCache<Server.Communicator.AlarmClass, int> { GetIndexFunc = dc => dc.Id, GetNameFunc = dc => dc.RemClass.Name };
		public DataCache<Server.Communicator.ExtAlarmParamTypeInfo, int> ExtAlarmParams { get; } = new DataCache<Server.Communicator.ExtAlarmParamTypeInfo, int> { GetIndexFunc = p => p.Id, GetNameFunc = p => p.Name };
		public DataCacheWithEvents<Server.Communicator.LogCategory, int> LoggingCategories { get; } = new DataCacheWithEvents<Server.Communicator.LogCategory, int> { GetIndexFunc = lc => lc.Id, GetNameFunc = lc => lc.LoggingCategory.FullName };
		public DataCache<Server.Communicator.AlarmGroup, uint> AlarmGroupIds { get; } = new DataCache<Server.Communicator.AlarmGroup, uint> { GetIndexFunc = ag => ag.Id, GetNameFunc = ag => ag.FullName };
		public NameIdCache<int> Recipes { get; } = new NameIdCache<int>();
		public NameIdCache<int> UserGroups { get; } = new NameIdCache<int>();
		public AlarmDataCache CustomAlarms { get; } = new AlarmDataCache();

		#endregion
	}
}
