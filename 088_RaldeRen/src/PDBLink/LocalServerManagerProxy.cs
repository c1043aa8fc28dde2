/*
 * Wires a client process to the local server manager over a local channel and detaches from it
 * again on disposal. The constructor only builds the channel client, runtime control stub, server
 * manager proxy and trace proxy, with ordered requests enabled; nothing talks to the channel until
 * ConnectToLocalChannelManagerAsync runs. That method connects, sets the client URI, starts
 * tracing, registers the project if needed, then attaches the project and keeps the returned
 * runtime id. OnDisposing uses that id to detach, and InitiateStopBy hands stop requests to
 * OnShutdownAction.
 */
namespace RaldeRen.PDBLink
{
  using System;
  using RaldeRen.Diagnostics;
  using RaldeRen.Communication.NetCommand;
  using RaldeRen.Communication;
  using System.Threading.Tasks;
  using System.Threading;
  using System.IO;
  using RaldeRen.RuntimeManagement;

  public class LocalServerManagerProxy : IDisposable, IRuntimeControlExecution
  {
    #region Fields
    /// <summary>
    /// Project name from the settings, or an empty string when it is null; used both for the
    /// channel client and for trace initialization.
    /// </summary>
    private readonly string applicationId;
    private readonly RuntimeControlStub runtimeControlStub;
    private readonly RuntimeServerManagerProxy serverManagerProxy;
    /// <summary>
    /// Completed by RegisterProjectAsync: with true in the normal case, or faulted when registering
    /// throws; callers observe it through RegisterProjectTask.
    /// </summary>
    private readonly TaskCompletionSource<bool> isProjectRegistered = new TaskCompletionSource<bool>();
    private readonly ClientSettings settings;
    private readonly DebugTraceToSystemLog traceProxy;
    private bool isDisposed;
    /// <summary>
    /// Stays Guid.Empty until AttachSingleProject returns, and OnDisposing uses that to decide
    /// whether a detach is needed.
    /// </summary>
    private Guid runtimeGuid;
    #endregion

    /// <summary>
    /// Creates a new instance of the LocalServerManagerProxy class
    /// </summary>
    /// <param name="settings">Runtime client settings</param>
    /// <param name="clientAppUri">Client uri that distinguish the running application instance
    /// </param>
    public LocalServerManagerProxy(ClientSettings settings, String clientAppUri)
    {
      this.settings = settings;
      ClientAppUri = clientAppUri;
      applicationId = this.settings.ProjectName ?? "";

      var communicationSettings = CommunicationSettings.Default;
      communicationSettings.OrderedRequests = true;

      LocalClient = new LocalChannelClient(settings.ClientInfoId, communicationSettings, applicationId);
      runtimeControlStub = new RuntimeControlStub(this);
      serverManagerProxy = new RuntimeServerManagerProxy();
      traceProxy = new DebugTraceToSystemLog();
      // Tracing is set up here with the still unconnected trace proxy; the proxy is only bound to
      // the channel later, in ConnectToLocalChannelManagerAsync.
      DebugTrace.Initialize(applicationId, traceProxy);
    }

    /// <summary>
    /// On connect to the server manager. 
    /// </summary>
    public event EventHandler<EventArgs> Connected;

    /// <summary>
    /// The local client. It establishes the communication channel to the server manager.
    /// </summary>
    public AsyncChannelClient LocalClient { get; }

    /// <summary>
    /// The client application uri. The client uri distinguish a bunch of applications from different
    /// instances.
    /// </summary>
    public string ClientAppUri { get; }

    /// <summary>
    /// Run by InitiateStopBy; when it is null a stop request does nothing except return true.
    /// </summary>
    internal Action OnShutdownAction { get; set; }

    /// <summary>
    /// Creates a local channel manage connection.
    /// </summary>
    /// <param name="ct">Declare cancellation.</param>
    public async Task ConnectToLocalChannelManagerAsync(CancellationToken ct)
    {
      // Every later step uses LocalClient, so the connection must come first; an exception in any
      // step ends the sequence and Connected is not raised.
      await LocalClient.ConnectAsync(ct).ConfigureAwait(false);

      await LocalClient.SetClientInfoUriAsync(ClientAppUri, ct).ConfigureAwait(false);

      await traceProxy.InitializeAsync(LocalClient, ct).ConfigureAwait(false);

      // Registration runs before the runtime stub and the server manager proxy are initialized, so
      // the project is known before it is attached.
      await RegisterProjectAsync(ct).ConfigureAwait(false);

      runtimeControlStub.Initialize(LocalClient);

      await serverManagerProxy.InitializeAsync(LocalClient, ct).ConfigureAwait(false);

      // The returned id is kept so OnDisposing can detach this exact project.
      runtimeGuid = serverManagerProxy.AttachSingleProject(settings.GetClientInformation(), settings.ProjectDirectory);

      Connected?.Invoke(this, EventArgs.Empty);
    }

    private async Task RegisterProjectAsync(CancellationToken ct)
    {
      // Registration happens only when the settings are not yet registered and the project file
      // exists, e.g. ProjectName "Plant" in the project directory requires "Plant.vw7"; otherwise
      // the task just completes with true.
      if (!settings.IsRegistered && File.Exists(Path.Combine(settings.ProjectDirectory, settings.ProjectName + ".vw7")))
      {
        var projectRegistrationProxy = new ProjectRegistrationProxy();
        // This initialization is outside the try, so its exception propagates to the caller
        // instead of faulting isProjectRegistered.
        await projectRegistrationProxy.InitializeAsync(LocalClient, ct).ConfigureAwait(false);
        try
        {
          var registration = settings.ToProjectRegistration();
          projectRegistrationProxy.RegisterProject(registration);
          // Skipped when RegisterProject throws.
          projectRegistrationProxy.Exit();
        }
        catch (Exception ex)
        {
          isProjectRegistered.SetException(ex);
        }
      }

      // After SetException the task is already faulted, so this TrySetResult has no effect and the
      // fault is kept.
      isProjectRegistered.TrySetResult(true);
    }

    /// <summary>
    /// Task that represents the register project async task.
    /// </summary>
    internal Task RegisterProjectTask => isProjectRegistered.Task;

    public void Dispose()
    {
      OnDisposing();
    }

    /// <summary>
    /// Every start request is accepted; the arguments are not used.
    /// </summary>
    public bool InitiateStartBy(ClientInfo client, ProjectShutdownMode mode)
    {
      return true;
    }

    /// <summary>
    /// client and forceShutdown are not used; the request is always accepted.
    /// </summary>
    public bool InitiateStopBy(ClientInfo client, bool forceShutdown)
    {
      OnShutdownAction?.Invoke();
      return true;
    }

    protected virtual void OnDisposing()
    {
      // Makes repeated Dispose calls do nothing after the first.
      if (isDisposed)
      {
        return;
      }

      isDisposed = true;

      // Detach only when the channel is still usable and attaching finished, e.g. disposing before
      // connecting leaves runtimeGuid empty and goes straight to disconnecting.
      if (serverManagerProxy != null &&
          serverManagerProxy.IsConnectionAvailable(LocalClient) && 
          runtimeGuid != Guid.Empty)
      {
        serverManagerProxy.DetachSingleProject(runtimeGuid, settings.GetClientInformation());
        serverManagerProxy.Exit();
      }

      LocalClient.Disconnect();

      // Disposes the client only if it implements IDisposable.
      LocalClient.TryDispose();
    }
  }
}
