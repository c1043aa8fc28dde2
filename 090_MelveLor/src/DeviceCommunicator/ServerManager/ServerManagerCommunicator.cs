using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Development.Shared.Enums;
using RaldeRen.ProjectDeployment;
using RaldeRen.ServerManager.Controlling;
using SybeRen.PlugInManager.Shared;
using MelveLor.Development.Information;
using MelveLor.Development.Services;
using MelveLor.DeviceManager;
using MelveLor.WPFIDE;
using DeviceSettings = RaldeRen.ServerManager.Controlling.DeviceSettings;

namespace MelveLor.DeviceCommunicator.ServerManager
{
    /// <summary>
    /// Represents a new <see cref="IServerManagerCommunicator"/> instance which handles the RaldeRen ServerManager communication
    /// </summary>
    public class ServerManagerCommunicator : IServerManagerCommunicator
    {
        /// <summary>
        /// The deployment service address is built once for version 7.1 and shared by all
        /// instances.
        /// </summary>
        private static readonly Uri ProjectDeploymentServiceUri =
            ServiceUri.Create<IProjectDeployment>(new Version(7, 1));

        /// <summary>
        /// Created lazily on the first connect and reset to null on disconnect, so one control is
        /// reused across reconnects until then.
        /// </summary>
        private ServerManagerControl serverManagerControl;

        /// <summary>
        /// Gets the name of this communicator
        /// </summary>
        public string Name
        {
            get { return "ServerManager"; }
        }

        /// <summary>
        /// Occures, when a new connection was successfully established
        /// </summary>
        public event EventHandler<EventArgs> Connected;

        /// <summary>
        /// Occures, when an existing connection was disconnected
        /// </summary>
        public event EventHandler<DisconnectedCause> Disconnected;

        /// <summary>
        /// Gets whether the user must be authentificated.
        /// </summary>
        public bool IsAuthenticationRequired { get; set; }

        /// <summary>
        /// Authenticates the user with RaldeRen ServerManager with the given credentials.
        /// </summary>
        /// <param name="user">The user name</param>
        /// <param name="password">The user's password</param>
        /// <param name="domain">The domain</param>
        /// <param name="ct">The <see cref="CancellationToken"/>.</param>
        /// <returns>True if the user was authentificated successfully</returns>
        public Task<bool> LogInUserAsync(string user, string password, string domain, CancellationToken ct = default)
        {
            return this.serverManagerControl.LogInUserAsync(user, password, domain, ct);
        }

        /// <summary>
        /// Logs out the the authentificated user from RaldeRen ServerManager
        /// </summary>
        /// <param name="ct">The <see cref="CancellationToken"/>.</param>
        public Task LogOutUserAsync(CancellationToken ct = default)
        {
            return this.serverManagerControl.LogOutUserAsync(ct);
        }

        /// <summary>
        /// Connects to the device with the specified <see cref="IConnectionInfo"/>.
        /// </summary>
        /// <param name="connectionInfo">The <see cref="IConnectionInfo"/>, that specifies the connection.</param>
        /// <returns>The <see cref="IDeviceConnection"/> which represents the connection.</returns>
        [SuppressMessage("ReSharper", "UseAwaitUsing")]
        public async Task<IDeviceConnection> ConnectDeviceAsync(IConnectionInfo connectionInfo)
        {
            // Records whether this call created the control, so event handlers are attached only
            // once per control and never doubled on reconnect.
            bool isNewServerManagerControl = false;
            if (this.serverManagerControl == null)
            {
                this.serverManagerControl = new ServerManagerControl();
                isNewServerManagerControl = true;
            }

            try
            {
                // Only connection infos that implement the SSL interface are connected here; any
                // other info skips the connect and still returns a connection wrapping the
                // unconnected control.
                if (connectionInfo is IConnectionInfoSSL sslConnectionInfo)
                {
                    // For HTTPS/TLS a fresh self-signed client certificate is generated on every
                    // attempt and the SSL port is used instead of the plain port.
                    if (sslConnectionInfo.Protocol == ProtocolType.ProtocolHttpsTls)
                    {
                        var certificate = global::RaldeRen.Runtime.Security.CertificateFactory.GenerateSelfSignedCertificate("urn:TORREREL:SybeRen:IDE:DeviceManager");
                        using CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(connectionInfo.Timeout));

                        // The token source cancels after the configured timeout in seconds, which
                        // surfaces as OperationCanceledException and is handled as a timeout
                        // below.
                        await this.serverManagerControl.ConnectAsync(sslConnectionInfo.HostName, sslConnectionInfo.PortSSL, cts.Token, true, certificate).ConfigureAwait(false);
                    }
                    else
                    {
                        using CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(connectionInfo.Timeout));

                        await this.serverManagerControl.ConnectAsync(connectionInfo.HostName, connectionInfo.Port, cts.Token).ConfigureAwait(false);
                    }
                }

                // Read only after connecting, since the server reports this requirement once the
                // connection exists.
                this.IsAuthenticationRequired = this.serverManagerControl.IsAuthentificationRequired;

                // Subscribing after a successful connect means a failed first attempt leaves no
                // handlers on the control.
                if (!isNewServerManagerControl)
                {
                    this.serverManagerControl.Connected -= this.ServerManagerControlOnConnected;
                    this.serverManagerControl.Disconnected -= this.ServerManagerControlOnDisconnected;
                }

                this.serverManagerControl.Connected += this.ServerManagerControlOnConnected;
                this.serverManagerControl.Disconnected += this.ServerManagerControlOnDisconnected;
                // Every successful call returns a new connection object that shares the same
                // control.
                return new ServerManagerConnection(this.serverManagerControl);
            }
            catch (OperationCanceledException)
            {
                // A timeout is both logged and raised as device information for the host, then the
                // control is discarded so the next attempt starts with a new one.
                OutputLoggerService.Instance.LogEntryToOutput(GTH.GetText("CouldNotConnectToServerManagerTimeout", connectionInfo.HostName), LoggingSeverity.Error, true);
                AdditionalTargetDeviceInformation.Instance.RaiseInformationArrived(
                    new InformationArrivedEventArgs<string>(
                        connectionInfo.HostName,
                        ErrorType.Error,
                        GTH.GetText("CouldNotConnectToServerManagerTimeout", connectionInfo.HostName)));
                // Unsubscribes, blocks until the disconnect finishes and clears the control.
                this.DisconnectDevice();
            }
            catch (Exception)
            {
                // Other failures are only logged; the control is kept, so the next call reuses it
                // without re-subscribing.
                OutputLoggerService.Instance.LogEntryToOutput(GTH.GetText("CouldNotConnectToServerManager", connectionInfo.HostName), LoggingSeverity.Error, true);
            }
            // Null is the only failure signal to callers; both exception paths end here.
            return null;
        }

        /// <summary>
        /// Forwards the control's disconnect to subscribers of this communicator, keeping the
        /// control as sender.
        /// </summary>
        private void ServerManagerControlOnDisconnected(object sender, DisconnectedCause e)
        {
            this.Disconnected?.Invoke(sender, e);
        }

        /// <summary>
        /// Forwards the control's connect notification with the control as sender.
        /// </summary>
        private void ServerManagerControlOnConnected(object sender, EventArgs e)
        {
            this.Connected?.Invoke(sender, e);
        }

        /// <summary>
        /// Disconnects the connection (if one exists).
        /// </summary>
        public void DisconnectDevice()
        {
            // Handlers are removed before disconnecting so the disconnect does not reach
            // subscribers through this communicator.
            if (this.serverManagerControl != null)
            {
                this.serverManagerControl.Connected -= this.ServerManagerControlOnConnected;
                this.serverManagerControl.Disconnected -= this.ServerManagerControlOnDisconnected;
                // Blocks the caller until the asynchronous disconnect completes.
                this.serverManagerControl.DisconnectAsync().Wait();
            }
            // Also reached when no control exists, so calling this repeatedly is harmless.
            this.serverManagerControl = null;
        }
    }
}
