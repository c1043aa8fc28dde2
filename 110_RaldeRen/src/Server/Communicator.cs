/*
 * Connects one client session to a runtime server reached through COM. StartServer and RunProject
 * create a manager object, request a communicator from it, subscribe this object to the project's
 * IVWEMEvents, then enter and run the project. StartServer also obtains a license before entering
 * the project, and ConnectProjectServers casts the communicator to the control, alarm, trend,
 * recipe, logging and user interfaces and subscribes to each one's events. The startup outcome
 * comes either from the state RunProject returns or from a later ProjectRunning callback, and both
 * routes end in HandleProjectRunning. StartServerAsync and RunProjectAsync await
 * startServerCompletionSource for the result. Shutdown undoes the subscriptions, releases the
 * license and disconnects the manager, with startLock serializing start, running-handling and
 * shutdown.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Runtime.Shared;
using RaldeRen.Server.Interop;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;

namespace RaldeRen.Server
{
   /// <summary>
   /// This Class implements the communication between VisiView- Server and the Client.
   /// Events of the server are connected to corresponding events of the Client (VWEvents,VWEMEvents,VWLogEvents).
   /// </summary>
   public partial class Communicator :
      IVWEMEvents,        //ServerEvents
      IVWEvents,          //ControlEvents
      IVWItemControlEvents,
      IVWItemLockEvents,
      IAlarmFromServer3,
      IHistoricalAlarmEvents3,
      IVWLogEvents,       //LogEvents
      IVWUserEvents,      //UserManagerEvents
      IVWRecipeEvents2,   //RecipeEvents
      ITrendEvents,       //TrendDataEvent
      IDisposable
   {
      private const uint FULL_CLIENT = 0;
      private const uint NEW_VALUE_CHANGE = 0x80000000;
      private const int EXT_INFO_USER = -1000;
      private const int EXT_INFO_MACHINE = -1001;
      private const int EXT_INFO_ALARMTYPE = -1002;
      /// <summary>
      /// Both queues are built with this instance as owner and are disposed together in
      /// Dispose(true); general events and alarm events go through separate queues.
      /// </summary>
      private readonly EventQueue eventQueue;
      private readonly EventQueue alarmEventQueue;
      private RemClientInformation clientInfo;

      internal RemClientAccessMode AccessMode => clientInfo.AccessMode;
      internal Guid ClientId => clientInfo.ClientId;

      internal RemClientInformation GetClientInfo() => clientInfo;

      /// <summary>
      /// Guards the language and user fields of clientInfo, which ChangeClientInfo overwrites while
      /// CurrentLcid may be read from another thread.
      /// </summary>
      private object clientInfoLock = new object();

      /// <summary>
      /// RunContinuationsAsynchronously makes awaiting code resume on the thread pool rather than
      /// inline on the thread that completes the source. The source is created once per instance
      /// and shared by RunProjectAsync and StartServerAsync, so once it completes every later await
      /// returns that same result.
      /// </summary>
      private TaskCompletionSource<RemProjectStartInfo> startServerCompletionSource =
         new TaskCompletionSource<RemProjectStartInfo>(TaskCreationOptions.RunContinuationsAsynchronously);

      private Task processEventsTask;

      /// <summary>
      /// Pending asynchronous alarm and log data requests, each keyed by an int request id;
      /// concurrent dictionaries because registration and completion can happen on different
      /// threads.
      /// </summary>
      private ConcurrentDictionary<int, AsyncRequestInfo<RemStoredAlarm[]>> alarmDataRequests = new ConcurrentDictionary<int, AsyncRequestInfo<RemStoredAlarm[]>>();
      private ConcurrentDictionary<int, AsyncRequestInfo<RemHistoricalLoggingEntry[]>> logDataRequests = new ConcurrentDictionary<int, AsyncRequestInfo<RemHistoricalLoggingEntry[]>>();

      /// <summary>
      /// Default until ConnectProjectServers reads the user manager's AuthorizationMode.
      /// </summary>
      private RemAuthorizationSystemTypes m_AuthType = RemAuthorizationSystemTypes.InswinLocalAndOPCBridge;

      /// <summary>
      /// Pending recipe operations keyed by an int together with the recipe change action; each
      /// entry carries the class name, the completion source to finish and the overall ids
      /// involved.
      /// </summary>
      private ConcurrentDictionary<(int, RemRecipeChangedAction), (string className, TaskCompletionSource<RemRecipeResultData> tcs, int[] overallIds)> recipeCompletionSources =
         new ConcurrentDictionary<(int, RemRecipeChangedAction), (string className, TaskCompletionSource<RemRecipeResultData> tcs, int[] overallIds)>();

      /// <summary>
      /// Single-bit flag values that can be OR-combined.
      /// </summary>
      const int SYS_TRACE = 0x0001;
      const int SYS_MSG = 0x0002;
      const int SYS_ALARM = 0x0004;
      const int SYS_BEEP = 0x0008;

      private Action<RemVariableValueChange[]> registeredValuesChanged;
      private Action<RemTrendDataChanges> trendDataRecordedAction;
      private Action<RemAlarmStateInfo[]> registeredAlarmsChanged;


      private string m_strServerProject = "";
      private string m_strCommunicatorKey = "";
      /// <summary>
      /// -1 stands for no license obtained yet and is classified by EvalLicense as
      /// InvalidAccessMode; RunProject sets 1, and StartServer stores the value GetALicenseToSolder
      /// returns.
      /// </summary>
      private int m_nLicense = -1;
      /// <summary>
      /// Overwritten by settings.ClientConnectionTimeout in StartServer.
      /// </summary>
      private int m_nClientConnectionTimeout = 60000;
      /// <summary>
      /// MinValue means no connection failure is recorded; HandleProjectRunning resets it to that
      /// value.
      /// </summary>
      private DateTime m_dtConnectionFailure = DateTime.MinValue;

      private string m_strProject = "";
      private string m_strRunningProject = "";
      private string m_strClientMachine = "";
      private Dictionary<string, FormID> m_FormCache = new Dictionary<string, FormID>();

      private bool m_bIsRunning = false;
      private bool m_bIsConnected = false;
      private bool m_bIsInPing = false;

      /// <summary>
      /// Each cookie starts at -1 and later holds the value ConnectEvent returned, which the
      /// matching DisconnectEvent call needs to remove that same subscription.
      /// </summary>
      private int m_ProjectCookie = -1;
      private int m_UserMgtCookie = -1;
      private int m_LoggingCookie = -1;
      private int m_RecipeCookie = -1;
      private int m_TrendCookie = -1;
      private int m_ControlCookie = -1;
      private int m_ItemLockCookie = -1;
      private int m_ItemControlCookie = -1;
      private int m_AlarmFromServerCookie = -1;
      private int m_HistoricalAlarmsCookie = -1;

      /// <summary>
      /// Makes Dispose run only once and makes StartServer and RunProject stop before creating any
      /// COM object.
      /// </summary>
      private bool m_bDisposed = false;

      private RemClientAccessMode m_ClientMode;
      private TimeSpan m_tsMinPingInterval = TimeSpan.FromMinutes(1);
      private uint m_uiComId;
      private object m_Manager;
      private object m_DCOMCommunicator;
      private IAlarmToServer3 m_AlarmToServer;
      private IExtendedAlarmInfo m_ExtendedAlarmInfo;
      private IAlarmDefs m_AlarmDefs;
      private IVWControl m_Control;
      /// <summary>
      /// Starts with no value, neither true nor false.
      /// </summary>
      private bool? m_bHasCacheValue = new bool?();
      private IVWItemControl m_ItemControl;
      private IVWItemInfo m_ItemInfo;
      private IVWItemInfo2 m_ItemInfo2;
      private IVWItemLock m_ItemLock;
      private IVWDisplayUnit m_DisplayUnit;
      private IHistoricalAlarms3 m_HistoricalAlarms;
      private IHistoricalAlarmNotes m_HistoricalAlarmNotes;
      private ITrendData m_TrendData;
      private ITrendBrowser m_TrendBrowser;
      private ITrendControl m_TrendControl;
      private IFastTrendChannel m_FastTrendChannel;
      private IVWRecipe2 m_Recipe;
      private IVWRecipeInfo m_RecipeInfo;
      private IVWRecipeInfo2 m_RecipeInfo2;
      private IVWLogging m_Logging;
      private IVWLogConfig m_LogConfig;
      private IVWHistoricalLogs2 m_HistoricalLogs;
      private IVWHistoricalLogNotes m_LogNotes;
      private IVWUserMgt m_UserManager;
      private IVWRights m_Rights;
      private IVWUserGroups m_UserGroups;
      private IVWMachineGroups m_MachineGroups;
      private IText m_Text;

      /// <summary>
      /// Records which recipe event interface was subscribed, so Shutdown disconnects the same one.
      /// </summary>
      private bool m_bRecipeEvents2Available = false;

      private string m_strMyAddress;

      private DateTime m_dtLastEventSend = DateTime.MinValue;


      private Action<Guid, Action<Communicator>> sendCallbacksAction;

      /// <summary>
      /// Stores the client information, creates both event queues bound to this instance, keeps the
      /// cache handler in Caches and uses the client's machine name as this communicator's address.
      /// </summary>
      internal Communicator(IDataCacheHandler cacheHandler, RemClientInformation clientInfo)
      {

         this.clientInfo = clientInfo;

         this.eventQueue = new EventQueue(this);
         this.alarmEventQueue = new EventQueue(this);

         Caches = cacheHandler;

         m_strMyAddress = clientInfo.MachineName;

      }

      /// <summary>
      /// The finalizer skips queue disposal but still disconnects the manager when one exists.
      /// </summary>
      ~Communicator()
      {
         Dispose(false);
      }

      #region  public readonly properties
      public String Name => m_strCommunicatorKey;
      public String ClientIdText => ClientId.ToString();
      public Boolean IsRunning => m_bIsRunning;
      /// <summary>
      /// Reads IgnoreInitialCacheValue from a registry key chosen by the runtime version of the
      /// assembly calling this method, returning false when the value is absent; the using block
      /// closes the key.
      /// </summary>
      private static Boolean GetIgnoreInitialCacheValue()
      {
         using (RegistryKey regKey = new TorrerelRegistryKeys(VersionInfo.GetRuntimeVersion(Assembly.GetCallingAssembly())).GetRaldeRenCommonSystemKey())
         {
            return regKey.GetBoolValue("IgnoreInitialCacheValue", false);
         }
      }
      #endregion

      #region public serialized properties
      public int CurrentLcid
      {
         get
         {
            // Locked so the read does not interleave with ChangeClientInfo replacing the value.
            lock (clientInfoLock)
            {
               return clientInfo.CurrentLcid;
            }
         }
      }
      #endregion

      internal bool IsDisposed => m_bDisposed;

      /// <summary>
      /// A null argument changes nothing. Only CurrentLcid and CurrentUser are copied, so
      /// AccessMode and ClientId keep their constructor values. Because RemClientInformation is a
      /// value type here (it is used as a Nullable), the assignments change the stored field in
      /// place, and GetClientInfo hands out a copy.
      /// </summary>
      public void ChangeClientInfo(RemClientInformation? clientInfo)
      {
         if (!clientInfo.HasValue) return;

         lock (clientInfoLock)
         {
            this.clientInfo.CurrentLcid = clientInfo.Value.CurrentLcid;
            this.clientInfo.CurrentUser = clientInfo.Value.CurrentUser;
         }
      }

      #region Client as network application


      #region IDisposable Members
      /// <summary>
      /// Cleans up all unmanaged resources associated with the class
      /// </summary>
      public void Dispose()
      {
         // The finalizer is suppressed because managed and unmanaged cleanup has already run.
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Cleans up the managed and unmanaged resources of the class.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         // A second call returns at once, so the Disposed event fires at most once per instance.
         if (m_bDisposed) return;

         if (disposing)
         {
            // Exceptions from queue disposal are swallowed so that the manager disconnect and the
            // Disposed event still run.
            try
            {
               this.eventQueue?.Dispose();
               this.alarmEventQueue?.Dispose();
            }
            catch (Exception) { }
         }

         // Runs both from Dispose and from the finalizer.
         if (this.m_Manager != null)
            DisconnectManager(true);

         // The flag is set before the event is raised, so handlers already see IsDisposed as true.
         m_bDisposed = true;
         // Raise the Disposed event.
         if (Disposed != null)
            Disposed(this, EventArgs.Empty);
      }

      // Event is raised when the object is disposed.
      public event EventHandler<EventArgs> Disposed;
      #endregion

      /// <summary>
      /// SERVER_DOWN, which RunProject also returns when the instance is disposed or the manager
      /// cannot be created, maps at once to ProjectNotBuildFailure. Any other state waits on the
      /// shared completion source and returns its Success field.
      /// </summary>
      internal async Task<RemStartServerSuccess> RunProjectAsync(string projectName)
      {
         var code = RunProject(projectName);
         if (code == SERVER_STATE.SERVER_DOWN)
            return RemStartServerSuccess.ProjectNotBuildFailure;
         else
         {
            var response = await startServerCompletionSource.Task.ConfigureAwait(false);
            return response.Success;
         }
      }

      /// <summary>
      /// A simpler start than StartServer: it obtains no license and connects only the IVWEMEvents
      /// sink, not the project servers. The license value 1 falls in EvalLicense's success range of
      /// 0 to 999999. m_ClientMode becomes Programmer even when the method then returns early, so a
      /// later StartServer on this instance reports UnexpectedFailure.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      private SERVER_STATE RunProject(string projectName)
      {
         m_ClientMode = RemClientAccessMode.Programmer;
         m_strProject = projectName;
         m_nLicense = 1;
         if (m_bDisposed)
            return SERVER_STATE.SERVER_DOWN;

         // Create Manager object
         m_Manager = ComHelper.CreateInstance(new Guid("67517318-E703-40da-8F12-7E22A28E92F7"), null, null);
         if (m_Manager == null)
         {
            return SERVER_STATE.SERVER_DOWN;
         }

         IProject iProject = null;
         // If the cast to IProject throws, one fresh manager instance is created and cast again; a
         // second failure propagates to the caller.
         try
         {
            iProject = (IProject)m_Manager;
         }
         catch
         {
            m_Manager = ComHelper.CreateInstance(new Guid("67517318-E703-40da-8F12-7E22A28E92F7"), null, null);
            iProject = (IProject)m_Manager;
         }

         // Returns an id and outputs the communicator object that every service interface is later
         // cast from.
         m_uiComId = iProject.RequestCommunicator(out m_DCOMCommunicator);

         // Subscribed before EnterProject and RunProject, so a ProjectRunning callback raised
         // during startup reaches this object.
         m_ProjectCookie = ConnectEvent(this, iProject, typeof(IVWEMEvents));

         iProject.EnterProject(m_strProject);
         return iProject.RunProject();
      }

      /// <summary>
      /// Runs on the thread pool. For each listed id that parses as a Guid it fetches a service
      /// object from the manager through IIFController and calls SVersionInfo on it, discarding
      /// both outputs; a null object is skipped.
      /// </summary>
      internal Task UpdateDebugTraceConfigurationAsync()
      {
         var task = Task.Run(() =>
         {
            var clientsId = new string[]
            {
                  //Alarms
                  "FA04FA89-E703-46d2-AED0-A3A52C1FF634",
                  "3ED9C06F-E703-4fc1-8FB9-62148FD70B3D",

                  //Config
                  "355C02D7-E703-4aeb-82E9-E9EFFE9140FA",
                  "F6C7D350-E703-4a54-8426-528AF5FEBB75",

                  //DataPointCache
                  "E5C84C41-E703-4740-A96F-801FB20D52F1",

                  // Logging
                  "5096DB8D-E703-4230-8DB1-987FCAA2F6EA",

                  //Recipes
                  "411F40D9-E703-46a6-8EEA-C7008EA123F8",
                  "D113B664-E703-4c95-83B6-C6FD9419AE57"
            };

            var iFController = (IIFController)m_Manager;
            if (iFController == null) return;

            foreach (var id in clientsId)
            {
               if (Guid.TryParse(id, out var guid))
               {
                  var deviceInterface = (IVWService)iFController.GetObject(guid);
                  // The as-cast disposes the object only when it implements IDisposable, and a
                  // null expression in a using statement is allowed.
                  using (deviceInterface as IDisposable)
                  {
                     if (deviceInterface == null)
                     {
                        continue;
                     }
                     deviceInterface.SVersionInfo(out var _, out var _);
                  }
               }
            }

         });

         return task;
      }

      /// <summary>
      /// Errors while disconnecting are ignored, and the running flag is cleared regardless. A
      /// positive nWaitingTime then blocks the caller for that many milliseconds.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      internal void ExitProject(int nWaitingTime = 0)
      {
         try
         {
            DisconnectManager(true);
         }
         catch (Exception ex)
         {
            ex.Message.ToString();
            //Probleme beim Beenden beim CLient ignorieren
         }
         m_bIsRunning = false;
         if (nWaitingTime > 0)
            Thread.Sleep(nWaitingTime);
      }


      /// <summary>
      /// StartServer runs synchronously on the caller's thread and reports every early failure
      /// through OnSystemRunningEvent; the returned task is the shared completion source.
      /// </summary>
      public Task<RemProjectStartInfo> StartServerAsync(RemStartProjectSettings startProjectSettings)
      {
         StartServer(startProjectSettings);
         return startServerCompletionSource.Task;
      }

      [HandleProcessCorruptedStateExceptions]
      private void StartServer(RemStartProjectSettings settings)
      {
         if (m_ClientMode == RemClientAccessMode.Programmer) //Im Browser-Modus darf sich der Client nicht mit dem Runtime verbinden
         {
            OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.UnexpectedFailure);
            return;
         }

         // Wenn die Komponente bereits disposed ist, kommen alle Zugriffe zu spät
         if (m_bDisposed)
         {
            OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.CallAllreadyInProgress);
            return;
         }

         // startLock is also taken by HandleProjectRunning and Shutdown, so start,
         // running-handling and shutdown never overlap.
         lock (startLock)
         {
            try
            {
               if (string.IsNullOrEmpty(settings.ServerProjectName) || string.IsNullOrEmpty(settings.ClientProjectName))
               {
                  OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.InvalidProjectName);
                  return;
               }

               // CreateOperation captures the caller's current SynchronizationContext.
               m_asyncOperation = AsyncOperationManager.CreateOperation(null);

               m_strServerProject = settings.ServerProjectName;
               m_strClientMachine = settings.ClientMachineName;
               m_nClientConnectionTimeout = settings.ClientConnectionTimeout;
               // The server project name gets a fixed prefix before it is passed to EnterProject.
               m_strProject = "Standard:703:" + settings.ServerProjectName;
               // Example: server "A", client "B", machine "M" give "A|B|M|" followed by the access
               // mode's name.
               m_strCommunicatorKey = settings.ServerProjectName + "|" + settings.ClientProjectName + "|" + settings.ClientMachineName + "|" + settings.AccessMode.ToString();

               // Manager-Objekt erzeugen
               m_Manager = ComHelper.CreateInstance(new Guid("67517318-E703-40da-8F12-7E22A28E92F7"), null, null);
               if (m_Manager == null)
               {
                  OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.ComSubsystemInit);
                  return;
               }
               // The access mode is taken over only after the manager object exists.
               m_ClientMode = settings.AccessMode;
               IProject iProject = null;
               try
               {
                  iProject = (IProject)m_Manager;
               }
               catch
               {
                  m_Manager = ComHelper.CreateInstance(new Guid("67517318-E703-40da-8F12-7E22A28E92F7"), null, null);
                  iProject = (IProject)m_Manager;
               }

               m_uiComId = iProject.RequestCommunicator(out m_DCOMCommunicator);
               // Without a communicator no service can be reached, so the manager is disconnected
               // before the failure is reported.
               if (m_DCOMCommunicator == null)
               {
                  DisconnectManager(false);
                  OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.ComSubsystemInit);
                  return;
               }

               ISecretService iService = (ISecretService)m_DCOMCommunicator;
               if (iService != null)
               {
                  m_nLicense = iService.GetALicenseToSolder(settings.ClientMachineName, (int)settings.AccessMode, settings.ClientProjectName, "", 0);
               }

               // Only results whose enum value is negative abort startup here.
               RemStartServerSuccess eReason = EvalLicense(m_nLicense);
               if (eReason < 0)
               {
                  DisconnectManager(false);
                  OnSystemRunningEvent(settings.ServerProjectName, eReason);
                  return;
               }
               // The project event sink is connected only after the license check passes, and
               // before EnterProject.
               m_ProjectCookie = ConnectEvent(this, iProject, typeof(IVWEMEvents));

               iProject.EnterProject(m_strProject);
               ServerAdapter.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                                                   "Starting Runtime-Server: {0} {1} ", settings.ClientProjectName, settings.ClientMachineName);
               // The service interfaces and their event sinks are set up before RunProject, so
               // their events are already subscribed once the project runs.
               ConnectProjectServers();
               var vwState = iProject.RunProject();

               switch (vwState)
               {
                  // The server is already active, so the project event is unsubscribed and
                  // HandleProjectRunning runs on the thread pool with the current time. Because
                  // startLock is held here, that task waits for the lock until StartServer
                  // returns.
                  case SERVER_STATE.SERVER_ACTIVE:
                     ServerAdapter.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                                                         "Server is allready runnning, returning OK: {0} {1} ", settings.ClientProjectName, settings.ClientMachineName);
                     DisconnectProjectRunningEvent();
                     Task.Run(() => HandleProjectRunning(m_strProject, DateTime.Now, true));
                     break;
                  // These states count as failure: the project event is unsubscribed and
                  // ProjectNotBuildFailure is reported.
                  case SERVER_STATE.SERVER_DOWN:
                  case SERVER_STATE.SERVER_PASSIVE:
                  case SERVER_STATE.SERVER_ON_EXIT:
                     ServerAdapter.TraceSource.WriteLine(DebugTraceLevel.Error, RuntimeAdapterTraceGroups.SystemStartup,
                                                         "Server is not runnning ({2}), error: {0} {1} ", settings.ClientProjectName, settings.ClientMachineName, vwState);
                     DisconnectProjectRunningEvent();
                     OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.ProjectNotBuildFailure);
                     break;
                  // Any other state leaves the project event connected and waits for the
                  // ProjectRunning callback.
                  default:
                     ServerAdapter.TraceSource.WriteLine(DebugTraceLevel.Warning, RuntimeAdapterTraceGroups.SystemStartup,
                                                         "Server is on init, waiting for running: {0} {1} ", settings.ClientProjectName, settings.ClientMachineName);
                     break;
               }
            }
            catch (Exception ex)
            {
               // Any exception during startup is traced and reported as UnexpectedFailure.
               ServerAdapter.TraceSource.Write(ex);
               OnSystemRunningEvent(settings.ServerProjectName, RemStartServerSuccess.UnexpectedFailure);
            }
         }
      }

      /// <summary>
      /// Maps the license number by range. Examples: -1 gives InvalidAccessMode, 500 gives Success,
      /// 1500000 gives TooManyClientsFailure, 2500000 gives HardLockFailure, and 3000000 or more
      /// gives InvalidAccessMode.
      /// </summary>
      private RemStartServerSuccess EvalLicense(int nLicense)
      {
         if (nLicense < 0)
            return RemStartServerSuccess.InvalidAccessMode;
         if ((nLicense >= 0) && (nLicense < 1000000))
            return RemStartServerSuccess.Success;
         if ((nLicense >= 1000000) && (nLicense < 2000000))
            return RemStartServerSuccess.TooManyClientsFailure;
         if ((nLicense >= 2000000) && (nLicense < 3000000))
            return RemStartServerSuccess.HardLockFailure;
         return RemStartServerSuccess.InvalidAccessMode;
      }
      #endregion Client as network application


      #region Client and Server Runtime

      /// <summary>
      /// Every cast and subscription sits in one try block with an empty catch, so the first
      /// exception silently skips all later groups. IVWItemInfo2 alone has its own catch and may
      /// stay null.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      public void ConnectProjectServers()
      {

         try
         {
            m_Control = (IVWControl)m_DCOMCommunicator;
            if (m_Control != null)
            {
               m_ItemControl = (IVWItemControl)m_Control;
               m_ItemInfo = (IVWItemInfo)m_Control;
               try
               {
                  m_ItemInfo2 = (IVWItemInfo2)m_Control;
               }
               catch { }

               m_ItemLock = (IVWItemLock)m_Control;
               m_DisplayUnit = (IVWDisplayUnit)m_Control;
               // Each cookie is kept so Shutdown can remove exactly this subscription.
               m_ControlCookie = ConnectEvent(this, m_Control, typeof(IVWEvents));
               m_ItemControlCookie = ConnectEvent(this, m_ItemControl, typeof(IVWItemControlEvents));
               m_ItemLockCookie = ConnectEvent(this, m_ItemLock, typeof(IVWItemLockEvents));
            }

            m_Text = (IText)m_DCOMCommunicator;

            m_AlarmToServer = (IAlarmToServer3)m_DCOMCommunicator;
            if (m_AlarmToServer != null)
            {
               m_AlarmDefs = (IAlarmDefs)m_AlarmToServer;
               m_ExtendedAlarmInfo = (IExtendedAlarmInfo)m_AlarmToServer;
               m_HistoricalAlarms = (IHistoricalAlarms3)m_AlarmToServer;
               m_HistoricalAlarmNotes = (IHistoricalAlarmNotes)m_AlarmToServer;
               m_AlarmFromServerCookie = ConnectEvent(this, m_AlarmToServer, typeof(IAlarmFromServer3));
               m_HistoricalAlarmsCookie = ConnectEvent(this, m_HistoricalAlarms, typeof(IHistoricalAlarmEvents3));
            }

            m_TrendData = (ITrendData)m_DCOMCommunicator;
            if (m_TrendData != null)
            {
               m_TrendBrowser = (ITrendBrowser)m_TrendData;
               m_TrendControl = (ITrendControl)m_TrendData;
               m_FastTrendChannel = (IFastTrendChannel)m_TrendData;
               m_TrendCookie = ConnectEvent(this, m_TrendData, typeof(ITrendEvents));
            }

            m_Recipe = (IVWRecipe2)m_DCOMCommunicator;
            if (m_Recipe != null)
            {
               //Die neue Schnittstelle IVWRecipeInfo2 (von RecipeEvents2 abgeleitet) ist sehr nützlich, die alte liefert immer englische Meldungen und Texte
               m_RecipeInfo2 = (IVWRecipeInfo2)m_Recipe;
               if (m_RecipeInfo2 == null)
               {
                  //Bei alten Rezepteseversionen noch die alte Schnittstelle
                  m_RecipeInfo = (IVWRecipeInfo)m_Recipe;
               }
               m_RecipeCookie = ConnectEvent(this, m_Recipe, typeof(IVWRecipeEvents2));
               // A cookie of 0 is taken as a failed IVWRecipeEvents2 subscription, so the older
               // IVWRecipeEvents is tried instead; the flag then stays false and Shutdown
               // disconnects the older interface.
               if (m_RecipeCookie == 0)
               {
                  m_RecipeCookie = ConnectEvent(this, m_Recipe, typeof(IVWRecipeEvents)); //Bei alten Rezepten (ohne RecipeEvents2)
               }
               else
               {
                  m_bRecipeEvents2Available = true;
               }
            }

            m_Logging = (IVWLogging)m_DCOMCommunicator;
            if (m_Logging != null)
            {
               m_LogConfig = (IVWLogConfig)m_Logging;
               m_HistoricalLogs = (IVWHistoricalLogs2)m_Logging;
               m_LogNotes = (IVWHistoricalLogNotes)m_Logging;
               m_LoggingCookie = ConnectEvent(this, m_Logging, typeof(IVWLogEvents));
            }


            m_UserManager = (IVWUserMgt)m_DCOMCommunicator;
            if (m_UserManager != null)
            {
               m_Rights = (IVWRights)m_UserManager;
               m_UserGroups = (IVWUserGroups)m_UserManager;
               m_MachineGroups = (IVWMachineGroups)m_UserManager;

               m_UserMgtCookie = ConnectEvent(this, m_UserManager, typeof(IVWUserEvents));
            }
         }
         catch { }

         try
         {
            if (m_Control != null)
            {
               // The engine is started in STOP mode with an option string and then connected, both
               // with the control cookie; errors are ignored.
               m_Control.StartEngine((uint)m_ControlCookie, ENGINE_MODE.STOP, "NewValueChangeMode=1");
               m_Control.Connect((uint)m_ControlCookie);
            }
         }
         catch (Exception ex)
         {
            ex.Message.ToString();
            //Probleme beim Beenden beim CLient ignorieren
         }


         if (m_UserManager != null)
         {
            try
            {
               //AuthorizationModes:
               // 0 = UserMgt 
               // 1 = Inswin
               m_AuthType = (m_UserManager.AuthorizationMode == 0) ? RemAuthorizationSystemTypes.Rights : RemAuthorizationSystemTypes.InswinLocalAndOPCBridge;
            }
            catch { }
         }
      }
      public DateTime StartingTime
      {
         get;
         private set;
      }

      /// <summary>
      /// IVWEMEvents callback. The project event is unsubscribed first, and the server counts as
      /// active only for SERVER_ACTIVE.
      /// </summary>
      public void ProjectRunning(string strProject, DateTime dTimeStamp, SERVER_STATE ServerState)
      {
         using (ServerAdapter.TraceSource.GetTracker(
            RuntimeAdapterTraceGroups.SystemStartup,
            nameof(ProjectRunning)))
         {
            ServerAdapter.TraceSource.TraceInformation(
               "ProjectRunningEvent recieved: " +
               "Project: {0}, " +
               "Timestamp: {1}, " +
               "ServerState: {2}",
               strProject,
               dTimeStamp,
               ServerState);

            DisconnectProjectRunningEvent();
            HandleProjectRunning(strProject, dTimeStamp, ServerState == SERVER_STATE.SERVER_ACTIVE);
         }
      }

      /// <summary>
      /// Errors are swallowed because the subscription may already be gone or the manager may not
      /// be an IProject.
      /// </summary>
      private void DisconnectProjectRunningEvent()
      {
         try
         {
            IProject iProject = (IProject)m_Manager;
            if (iProject != null)
            {
               DisconnectEvent(m_ProjectCookie, iProject, typeof(IVWEMEvents));
            }
         }
         catch { }
      }

      /// <summary>
      /// Under startLock it marks the client connected, clears the failure time and records the
      /// project. Only an active server gets the alarm, log, recipe and trend clients initialized.
      /// m_bIsRunning is set after those calls, so if one throws it stays false and no result is
      /// reported. OnSystemRunningEvent runs outside the lock with the license evaluation, which on
      /// the RunProject path is Success.
      /// </summary>
      private void HandleProjectRunning(string projectName, DateTime timeStamp, bool serverActive)
      {
         using (ServerAdapter.TraceSource.GetTracker(
            RuntimeAdapterTraceGroups.SystemStartup,
            nameof(HandleProjectRunning)))
         {

            // Thread sicher machen
            // Manchmal kann mehr als nur ein ProjectRunning-Event gefeuert werden
            // Deswegen wird das Event ignoriert, falls der Client schon läuft
            lock (startLock)
            {
               // A second call finds the flag set and returns, so it reports nothing again.
               if (m_bIsRunning) return;
               m_bIsConnected = true;
               m_dtConnectionFailure = DateTime.MinValue;
               m_strRunningProject = projectName;
               if (serverActive)
               {
                  InitAlarmClient();
                  InitLogClient();
                  InitRecipeClient();
                  InitTrendClient();
               }

               m_bIsRunning = serverActive;
            }
            OnSystemRunningEvent(projectName, EvalLicense(m_nLicense));
         }

      }

      /// <summary>
      /// //Beendet den Runtime-Client ohne auf die Beendigung des Runtime-Servers zu warten
      /// </summary>
      public void Shutdown()
      {
         // Uses no waiting time.
         Shutdown(0);
      }

      /// <summary>
      /// m_bIsConnected is cleared even when not running. If nothing is running, no subscription,
      /// license or manager is touched.
      /// </summary>
      [HandleProcessCorruptedStateExceptions]
      internal void Shutdown(int nWaitingTime)
      {
         lock (startLock)
         {
            m_bIsConnected = false;
            if (!m_bIsRunning)
               return;

            try
            {
               if (m_Control != null)
               {
                  try
                  {
                     m_Control.Disconnect((uint)m_ControlCookie);
                  }
                  catch { }
               }

               // Each event sink is disconnected with its cookie before the interface field is set
               // to null.
               DisconnectEvent(m_ControlCookie, m_Control, typeof(IVWEvents));
               DisconnectEvent(m_ItemControlCookie, m_ItemControl, typeof(IVWItemControlEvents));
               DisconnectEvent(m_ItemLockCookie, m_ItemLock, typeof(IVWItemLockEvents));
               m_Control = null;
               m_ItemControl = null;
               m_ItemInfo = null;
               m_ItemInfo2 = null;
               m_ItemLock = null;
               m_DisplayUnit = null;
               // The trend, recipe, log and alarm clients are exited before their interface event
               // sinks are disconnected.
               ExitTrendClient();
               ExitRecipeClient();
               ExitLogClient();
               ExitAlarmClient();
               m_Text = null;

               DisconnectEvent(m_AlarmFromServerCookie, m_AlarmToServer, typeof(IAlarmFromServer3));
               DisconnectEvent(m_HistoricalAlarmsCookie, m_HistoricalAlarms, typeof(IHistoricalAlarmEvents3));
               m_AlarmToServer = null;
               m_AlarmDefs = null;
               m_ExtendedAlarmInfo = null;
               m_HistoricalAlarms = null;
               m_HistoricalAlarmNotes = null;

               DisconnectEvent(m_TrendCookie, m_TrendData, typeof(ITrendEvents));
               m_TrendData = null;
               m_TrendBrowser = null;
               m_TrendControl = null;
               m_FastTrendChannel = null;

               // Disconnects the same recipe event interface ConnectProjectServers subscribed.
               if (m_bRecipeEvents2Available)
               {
                  DisconnectEvent(m_RecipeCookie, m_Recipe, typeof(IVWRecipeEvents2));
               }
               else
               {
                  DisconnectEvent(m_RecipeCookie, m_Recipe, typeof(IVWRecipeEvents));
               }

               m_Recipe = null;
               m_RecipeInfo = null;
               m_RecipeInfo2 = null;

               DisconnectEvent(m_LoggingCookie, m_Logging, typeof(IVWLogEvents));
               m_Logging = null;
               m_LogConfig = null;
               m_HistoricalLogs = null;
               m_LogNotes = null;

               DisconnectEvent(m_UserMgtCookie, m_UserManager, typeof(IVWUserEvents));
               m_UserManager = null;
               m_Rights = null;
               m_UserGroups = null;
               m_MachineGroups = null;

               // The license is released before the manager is disconnected, while the
               // communicator is still reachable.
               ISecretService iService = (ISecretService)m_DCOMCommunicator;
               if (iService != null)
               {
                  try
                  {
                     iService.ReleaseLicense(m_nLicense);
                  }
                  catch { }
               }

               DisconnectManager(true);
            }
            catch (Exception ex)
            {
               ex.Message.ToString();
               //Probleme beim Beenden beim CLient ignorieren
            }
            // Cleared even after an exception. Any wait happens while startLock is still held, so
            // a new start waits for it as well.
            m_bIsRunning = false;
            if (nWaitingTime > 0)
               Thread.Sleep(nWaitingTime);
         }
      }
      #endregion Client and Server Runtime
   }
}
