/*
 * Runs a TCP client, with optional SSL/TLS, that exchanges command objects with a server. Connect
 * opens a fresh connection, gets a command factory from the subclass and starts a read loop that
 * sorts each incoming command by direction. Requests are answered, events go to a hook, and
 * responses go to a locked handler list. SendCommand stamps a request id and writes the request.
 * It then waits for the read loop to deliver the response with the same id. Failures while reading
 * raise Disconnected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

using RaldeRen.CFInteroperability;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.TransportChannels.Tcp
{
  public abstract class NetCommandTcpClientBase : IDisposable
  {
    #region Member Variables
    private TcpClient tcpClient;
    private Stream networkStream;
    protected INetCommandFactory commandFactory;
    /// <summary>
    /// Next id stamped on an outgoing request so its response can be matched; it starts at 0 per
    /// instance and is not reset by a reconnect.
    /// </summary>
    private uint requestId;
    #endregion
    #region Constructor
    /// <summary>
    /// Only stores the settings; nothing connects until Connect is called. A null address throws
    /// here, while the port is not checked.
    /// </summary>
    internal NetCommandTcpClientBase(string serverAddress, int serverPort, bool useSsl = false, X509Certificate certificate = null, SslProtocols enabledSslProtocols = SslProtocols.Tls12, bool checkCertificateRevocation = false)
    {
      if (serverAddress == null) throw new ArgumentNullException(nameof(serverAddress));
      ServerAddress = serverAddress;
      ServerPort = serverPort;
      this.useSsl = useSsl;
      this.certificate = certificate;
      this.enabledSslProtocols = enabledSslProtocols;
      this.checkCertificateRevocation = checkCertificateRevocation;
    }
    #endregion
    #region Dispose
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the disposing path closes the connection; with false nothing is released.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        CloseConnection();
      }
    }

    /// <summary>
    /// Closes the stream before the client; nulling both fields makes repeated calls harmless and
    /// makes IsConnected report false.
    /// </summary>
    private void CloseConnection()
    {
      if (networkStream != null) { networkStream.Close(); networkStream = null; }
      if (tcpClient != null) { tcpClient.Close(); tcpClient = null; }
    }
    #endregion

    /// <summary>
    /// Socket.Connected reflects the state at the last socket operation, so a silently dropped peer
    /// can still read as connected.
    /// </summary>
    public bool IsConnected => tcpClient?.Client != null && tcpClient.Client.Connected;

    #region ServerAddress
    public string ServerAddress { get; private set; }
    #endregion
    #region ServerPort
    public int ServerPort { get; private set; }
    #endregion
    #region ConnectTimeout
    private TimeSpan connectTimeout = TimeSpan.FromMinutes(1);
    public TimeSpan ConnectTimeout
    {
      get { return connectTimeout; }
      set { connectTimeout = value; }
    }
    #endregion

    #region Connected
    public event EventHandler<EventArgs> Connected;

    protected virtual void OnConnected()
    {
      Connected?.Invoke(this, EventArgs.Empty);
    }
    #endregion
    #region Method Connect
    public void Connect()
    {
      if (ServerAddress == null) throw new InvalidOperationException("ServerAddress is null.");

      // Any previous client is closed, because a used socket cannot connect again, so a fresh
      // client is created.
      CloseConnection();
      tcpClient = new TcpClient();
      tcpClient.NoDelay = true;

      // BeginConnect is awaited on its wait handle for at most ConnectTimeout; on timeout the
      // half-open client is closed before TimeoutException is thrown, and the finally block closes
      // the handle on every path.
      var asyncResult = tcpClient.BeginConnect(ServerAddress, ServerPort, null, null);
      try
      {
        if (!asyncResult.AsyncWaitHandle.WaitOne(ConnectTimeout))
        {
          CloseConnection();
          throw new TimeoutException(nameof(ConnectTimeout));
        }
      }
      finally
      {
        asyncResult?.AsyncWaitHandle?.Close();
      }

      // Rethrows any failure of the connect attempt itself, such as a refused connection.
      tcpClient.EndConnect(asyncResult);

      // The factory is made per connection and must exist before the read loop below starts using
      // it.
      commandFactory = OnCreateCommandFactory();

      // With SSL the handshake uses ServerAddress as the target host for the server certificate
      // check; a client certificate is sent only if one was supplied. Because no validation
      // callback is given, the default certificate validation applies.
      Stream stream = useSsl ? new SslStream(tcpClient.GetStream(), false) : (Stream)tcpClient.GetStream();
      if (stream is SslStream sslStream)
      {
        var clientCertificates = certificate == null ? new X509CertificateCollection() : new X509CertificateCollection(new X509Certificate[]
        {
          this.certificate
        });
        sslStream.AuthenticateAsClient(this.ServerAddress, clientCertificates, this.enabledSslProtocols, this.checkCertificateRevocation);
      }
      networkStream = stream;

      // Not awaited: Connect returns while the read loop keeps running.
      WaitForNextCommandAsync(tcpClient, networkStream);

      OnConnected();
    }

    /// <summary>
    /// Reads one command, dispatches it, then calls itself to read the next. Any exception from the
    /// read or from dispatch ends the loop and raises Disconnected. Reads use the networkStream
    /// field, while responses are written to clientStream.
    /// </summary>
    private async void WaitForNextCommandAsync(TcpClient client, Stream clientStream)
    {
      try
      {
        var receivedCommand = await NetCommandHelper.ReadNetCommandAsync(commandFactory, networkStream).ConfigureAwait(false);
        OnCommandReceived(client, clientStream, receivedCommand);

        WaitForNextCommandAsync(client, clientStream);
      }
      catch
      {
        OnDisconnected();
      }
    }

    /// <summary>
    /// A null command or header is treated as the end of the connection. Unknown directions are
    /// ignored. Exceptions other than the three caught here reach the read loop's catch, which also
    /// raises Disconnected.
    /// </summary>
    private void OnCommandReceived(TcpClient client, Stream clientStream, INetCommand receivedCommand)
    {
      try
      {
        if (receivedCommand?.Header == null)
        {
          OnDisconnected();
          return;
        }

        switch (receivedCommand.Header.CommandDirection)
        {
          case CommandDirection.Request:
            var responseCommand = OnRequestCommandReceived(client, receivedCommand);
            // Copying the request id lets the peer match this response to its request.
            responseCommand.Header.RequestId = receivedCommand.Header.RequestId;
            NetCommandHelper.WriteNetCommand(responseCommand, clientStream);
            break;
          case CommandDirection.Response:
            OnResponseCommandReceived(client, receivedCommand);
            break;
          case CommandDirection.Event:
            OnEventCommandReceived(client, receivedCommand);
            break;
        }
      }
      catch (IOException)
      {
        OnDisconnected();
      }
      catch (ObjectDisposedException)
      {
        OnDisconnected();
      }
      catch (InvalidOperationException)
      {
        OnDisconnected();
      }
    }

    /// <summary>
    /// Default answers every request with an error response; subclasses override this to serve
    /// requests.
    /// </summary>
    protected virtual INetCommand OnRequestCommandReceived(TcpClient client, INetCommand command)
    {
      return command.CreateErrorResponse(0, 0, "Unknown Request");
    }

    /// <summary>
    /// Runs every registered handler while holding the same lock that add and remove use, so the
    /// list cannot change during enumeration. Handlers run inside the read loop, and an override
    /// that skips this base call leaves SendCommand without responses.
    /// </summary>
    protected virtual void OnResponseCommandReceived(TcpClient client, INetCommand command)
    {
      lock (((ICollection)responseCommandReceivedHandler).SyncRoot)
      {
        var eventArgs = new ResponseCommandReceivedEventArgs()
        {
          TcpClient = client,
          ResponseCommand = command
        };
        foreach (var current in responseCommandReceivedHandler)
        {
          current(this, eventArgs);
        }
      }
    }

    /// <summary>
    /// A plain list instead of an event, so one SyncRoot lock guards add, remove and dispatch
    /// alike.
    /// </summary>
    private readonly List<EventHandler<ResponseCommandReceivedEventArgs>> responseCommandReceivedHandler = new List<EventHandler<ResponseCommandReceivedEventArgs>>();
    private void AddResponseCommandReceivedHandler(EventHandler<ResponseCommandReceivedEventArgs> handler)
    {
      lock (((ICollection)responseCommandReceivedHandler).SyncRoot)
      {
        responseCommandReceivedHandler.Add(handler);
      }
    }

    private void RemoveResponseCommandReceivedHandler(EventHandler<ResponseCommandReceivedEventArgs> handler)
    {
      lock (((ICollection)responseCommandReceivedHandler).SyncRoot)
      {
        responseCommandReceivedHandler.Remove(handler);
      }
    }

    protected virtual void OnEventCommandReceived(TcpClient client, INetCommand command)
    {
      // do nothing
    }

    /// <summary>
    /// Calls are compiled in only when the TRACE_NETCMD symbol is defined.
    /// </summary>
    [Conditional("TRACE_NETCMD")]
    private static void DebugTraceCommand(string address, int port, INetCommand command)
    {
    }
    #endregion
    #region Method Disconnect
    public event EventHandler<EventArgs> Disconnected;

    protected virtual void OnDisconnected()
    {
      Disconnected?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Closes first and then raises Disconnected, so subscribers see the connection already gone.
    /// </summary>
    public void Disconnect()
    {
      CloseConnection();
      OnDisconnected();
    }
    #endregion

    #region Method SendCommand
    #region Property SendCommandTimeout
    /// <summary>
    /// Also bounds InternalSendCommand's own wait for a response.
    /// </summary>
    private TimeSpan sendCommandTimeout = TimeSpan.FromSeconds(10);
    public TimeSpan SendCommandTimeout
    {
      get { return sendCommandTimeout; }
      set { sendCommandTimeout = value; }
    }
    #endregion

    public INetCommand SendCommand(INetCommand command)
    {
      return SendCommand(command, SendCommandTimeout);
    }

    /// <summary>
    /// Synchronized locks on this instance, so one thread at a time sends per client. If timeout is
    /// 5 s and SendCommandTimeout 10 s, a silent server makes this throw after 5 s while the inner
    /// wait still runs. It returns null if no response came or if the response is a system error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public INetCommand SendCommand(INetCommand command, TimeSpan timeout)
    {
      if (command == null) throw new ArgumentNullException(nameof(command));

      var asyncResult = BeginSendCommand(command, null, null);
      if (asyncResult == null) return null;

      INetCommand result;
      try
      {
        if (!asyncResult.AsyncWaitHandle.WaitOne(timeout)) throw new TimeoutException(nameof(SendCommandTimeout));
      }
      finally
      {
        asyncResult?.AsyncWaitHandle?.Close();
      }

      result = EndSendCommand(asyncResult);

      return result;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public IAsyncResult BeginSendCommand(INetCommand command, AsyncCallback callback, object state)
    {
      if (command == null) throw new ArgumentNullException(nameof(command));

      // Throws SocketException with NotConnected before any id is used.
      if (!IsConnected) throw new SocketException((int)SocketError.NotConnected);

      // Post-increment: the first request on an instance gets 0, the next 1.
      command.Header.RequestId = requestId++;

      Func<NetCommandTcpClientBase, INetCommandFactory, Stream, INetCommand, INetCommand> func = InternalSendCommand;

      // The delegate and the caller's state travel in the async state array so EndSendCommand can
      // recover the delegate from element 0; the factory and stream are taken as they are at this
      // call.
      return func.BeginInvokeExt(
          callback
        , new object[]
          {
            func,
            state
          }
        , new object[]
        {
            this,
            commandFactory,
            networkStream,
            command
        });
    }

    /// <summary>
    /// asyncResult must come from BeginSendCommand, because element 0 of its state is cast back to
    /// the send delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public INetCommand EndSendCommand(IAsyncResult asyncResult)
    {
      var func = (Func<NetCommandTcpClientBase, INetCommandFactory, Stream, INetCommand, INetCommand>)((object[])asyncResult.AsyncState)[0];
      var responseCommand = (INetCommand)func.EndInvokeExt(asyncResult);

      // No response within SendCommandTimeout, or a write failure, ends here: the client
      // disconnects and raises Disconnected.
      if (responseCommand == null)
      {
        // if there is no response -> disconnect and delete the client -> it's dead anyway
        Disconnect();
        return null;
      }

      if (responseCommand is ISystemCommand sysCmd && sysCmd.IsErrorResponse) return null;

      return responseCommand;
    }

    /// <summary>
    /// Registers the handler before writing so a fast reply cannot arrive unheard. The handler
    /// keeps only the response whose id matches. A timeout, IOException or ObjectDisposedException
    /// leaves the result null. The finally block always unregisters the handler and closes the wait
    /// event.
    /// </summary>
    private static INetCommand InternalSendCommand(NetCommandTcpClientBase client, INetCommandFactory commandFactory, Stream networkStream, INetCommand requestCommand)
    {
      var stopWatch = Stopwatch.StartNew();
      INetCommand responseCmd = null;
      var syncResponseReceived = new AutoResetEvent(false);
      var responseHandler = new EventHandler<ResponseCommandReceivedEventArgs>((sender, e) =>
      {
        if (e.ResponseCommand != null && e.ResponseCommand.Header.RequestId == requestCommand.Header.RequestId)
        {
          responseCmd = e.ResponseCommand;
          syncResponseReceived.Set();
        }
      });
      client.AddResponseCommandReceivedHandler(responseHandler);

      try
      {
        NetCommandHelper.WriteNetCommand(requestCommand, networkStream);
        syncResponseReceived.WaitOne(client.SendCommandTimeout);
      }
      catch (IOException) { }
      catch (ObjectDisposedException) { }
      finally
      {
        client.RemoveResponseCommandReceivedHandler(responseHandler);
        if (syncResponseReceived != null)
        {
          syncResponseReceived.Close();
          syncResponseReceived = null;
        }
      }

      stopWatch.Stop();

      return responseCmd;
    }

    [Conditional("TRACE_NETCMD")]
    private static void DebugTraceCommand(string address, int port, Stopwatch stopWatch, INetCommand requestCommand, INetCommand responseCmd)
    {
    }
    #endregion

    #region Abstract Methods
    /// <summary>
    /// Called once in every Connect, before the read loop starts; the factory builds the commands
    /// read from the stream.
    /// </summary>
    protected abstract INetCommandFactory OnCreateCommandFactory();
    #endregion
    #region Properties
    /// <summary>
    /// The SSL settings are fixed at construction and used again on every Connect.
    /// </summary>
    private readonly bool useSsl;

    private readonly X509Certificate certificate;

    private readonly SslProtocols enabledSslProtocols;

    private readonly bool checkCertificateRevocation;
    #endregion
    #region Nested Types
    /// <summary>
    /// Carries each response and the client it arrived on to the registered handlers.
    /// </summary>
    private class ResponseCommandReceivedEventArgs : EventArgs
    {
      public TcpClient TcpClient { get; set; }

      public INetCommand ResponseCommand { get; set; }
    }
    #endregion
  }
}
