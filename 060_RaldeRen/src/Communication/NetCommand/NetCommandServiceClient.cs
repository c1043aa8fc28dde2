/*
 * Base client for one service whose channel URI is derived from TItf. InitializeAsync waits until
 * the ChannelClient has registered that channel and then calls Initialize; OnStartChannel joins
 * the channel. Typed event handlers are kept in a per-command collection. The event command is
 * sent with true when a command gains its first handler and with false when it loses its last, and
 * with true again for each non-empty command after a reconnect. Incoming events go to those
 * handlers, else to GenericEventCommandHandler, else to the base class. SendCommand sends requests
 * synchronously with ids from a process-wide counter.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Async;

namespace RaldeRen.Communication.NetCommand
{
  /// <summary>
  /// Process-wide request id source shared by every client instance.
  /// </summary>
  internal static class RequestId
  {
    static volatile int requestId = 1;
    public static uint GetNext()
    {
      // Interlocked.Increment returns the incremented value, so the first id handed out is 2.
      // After int.MaxValue the counter wraps to int.MinValue, which the uint cast turns into
      // 2147483648, so ids keep rising through the uint range until they wrap to 0.
      int reqId = Interlocked.Increment(ref requestId);
      return (uint)reqId;
    }
  }

  /// <summary>
  /// Represents a netcommand client connection for a specific service
  /// </summary>
  /// <typeparam name="TItf">The service interface</typeparam>
  public abstract class NetCommandServiceClient<T, TItf, TCmd> : NetCommandClientBase<T, TCmd>, INetCommandServiceClient, INetCommandChannelInfo
    where T : NetCommandSerializer, new()
  {
    /// <summary>
    /// The wrapped object given to the constructor; the async subclass's parameterless constructor
    /// sets it to the client itself.
    /// </summary>
    protected object eventClient;

    /// <summary>
    /// Created on the first AddEventHandler call and null until then, which the remove, dispatch
    /// and reconnect paths check for.
    /// </summary>
    private EventHandlerCollection eventHandlers;

    /// <summary>
    /// Non-generic view of a handler host, letting one collection hold hosts with different event
    /// argument types.
    /// </summary>
    private interface IEventHandlerHost
    {
      bool IsEmpty { get; }
      TCmd Command { get; }
      void FireEvent(object sender, INetCommandGeneric genericCommand);
    }

    private class EventHandlerHost<Targ> : IEventHandlerHost
      where Targ : System.EventArgs
    {
      public event EventHandler<Targ> EventHandler;
      
      /// <summary>
      /// The delegate is read into a local once so the null check and the call see the same value.
      /// The event argument is the command's first parameter converted to Targ.
      /// </summary>
      public void FireEvent(object sender, INetCommandGeneric genericCommand)
      {
        var eh = EventHandler;
        if (eh != null)
        {
            Targ args = genericCommand.GetTypedParameter<Targ>(0);
            eh(sender, args);
        }
      }

      /// <summary>
      /// True once every subscriber has been removed; the add and remove paths compare this before
      /// and after a change to decide whether to notify the server.
      /// </summary>
      public bool IsEmpty { get { return EventHandler == null; } }
      public TCmd Command { get; set; }
    }

    private class EventHandlerCollection : KeyedCollection<TCmd, IEventHandlerHost>
    {
      protected override TCmd GetKeyForItem(IEventHandlerHost item)
      {
        return item.Command;
      }

      /// <summary>
      /// Creates an empty host for the command if none exists, then applies changeAction and
      /// returns its result. The as-cast yields null when the existing host was created with a
      /// different argument type.
      /// </summary>
      public bool ChangeEventHandler<Targ>(TCmd eventCommand, Func<EventHandlerHost<Targ>, bool> changeAction) where Targ : System.EventArgs
      {
        if (!Contains(eventCommand))
        {
          Add(new EventHandlerHost<Targ>() { Command = eventCommand });
        }

        return changeAction(this[eventCommand] as EventHandlerHost<Targ>);
      }
    }

    /// <summary>
    /// This constructor is designed for handling events by yourself
    /// </summary>
    public NetCommandServiceClient()
    {
    }

    /// <summary>
    /// This constructor is designed for wrapping events to the wrapped client object
    /// </summary>
    /// <param name="eventClient">The wrapped object</param>
    public NetCommandServiceClient(object eventClient)
    {
      this.eventClient = eventClient;
    }

    /// <summary>
    /// Blocking form: the work runs inside an AsyncAction and waits on a ManualResetEvent. A
    /// negative timeout means waiting without limit.
    /// </summary>
    public IAsyncAction InitializeAsync(ChannelClient client, TimeSpan timeout)
    {
      if (timeout < TimeSpan.Zero)
      {
        timeout = Timeout.InfiniteTimeSpan;
      }

      return new AsyncAction(() =>
                               {
                                 Uri channelUri = GetChannelUri();

                                 ManualResetEvent channelRegisteredEvent = new ManualResetEvent(false);

                                 EventHandler<ChannelRegisteredEventArgs> evtChannelRegistered = (s, arg) =>
                                   {
                                     if (arg.Channel.ChannelUri == channelUri)
                                     {
                                       channelRegisteredEvent.Set();
                                     }
                                   };

                                 // Subscribing before checking RegisteredChannels covers both
                                 // orders: a channel already registered sets the event at once,
                                 // and one registered between these two lines raises
                                 // ChannelRegistered.
                                 client.ChannelRegistered += evtChannelRegistered;
                                 if (client.RegisteredChannels.Any(channelInfo => channelInfo.ChannelUri == channelUri))
                                 {
                                   channelRegisteredEvent.Set();
                                 }

                                 try
                                 {
                                   // A timeout becomes a TimeoutException; the finally block
                                   // detaches the handler on every exit path.
                                   if (!channelRegisteredEvent.WaitOne(timeout))
                                     throw new TimeoutException("Initialize");

                                   Initialize(client);
                                 }
                                 finally
                                 {
                                   client.ChannelRegistered -= evtChannelRegistered;
                                 }
                               });
    }

    /// <summary>
    /// Awaitable form bounded by a CancellationToken instead of a timeout, using the same
    /// subscribe-then-check order.
    /// </summary>
    public async Task InitializeAsync(ChannelClient client, CancellationToken ct)
    {
      Uri channelUri = GetChannelUri();

      AsyncManualResetEvent channelRegisteredEvent = new AsyncManualResetEvent(false);

      EventHandler<ChannelRegisteredEventArgs> evtChannelRegistered = (s, arg) =>
      {
        if (arg.Channel.ChannelUri == channelUri)
        {
          channelRegisteredEvent.Set();
        }
      };

      client.ChannelRegistered += evtChannelRegistered;
      if (client.RegisteredChannels.Any(channelInfo => channelInfo.ChannelUri == channelUri))
      {
        channelRegisteredEvent.Set();
      }

      try
      {
        // Cancellation from the wait, or from Initialize, is reported as a TimeoutException,
        // matching the other overload.
        await channelRegisteredEvent.WaitAsync(ct).ConfigureAwait(false);
        Initialize(client);
      }
      catch (Exception e) when ( e is TaskCanceledException || e is OperationCanceledException)
      {
        throw new TimeoutException("Initialize");
      }
      finally
      {
        client.ChannelRegistered -= evtChannelRegistered;
      }
    }

    /// <summary>
    /// Sealed, so subclasses choose the channel by overriding GetChannelUri.
    /// </summary>
    protected sealed override ChannelConnection GetChannel(ChannelClient client)
    {
      return client.GetChannel(GetChannelUri());
    }

    /// <summary>
    /// Called by default implementation of GetChannel to neutrally retrieve the server channel uri
    /// </summary>
    protected virtual Uri GetChannelUri()
    {
      return ServiceUri.Create<TItf>();
    }

    /// <summary>
    /// return true if the service is connected to the durrent server
    /// </summary>
    public bool IsConnected { get { return Channel != null && Channel.ChannelInfo != null && Channel.ChannelInfo.Owner != null && Channel.ChannelInfo.Owner.ConnectionState == ConnectionState.Connected; } }

    protected override void OnStartChannel()
    {
      // Joins only if not already joined. The join handler is attached before Join so a
      // confirmation raised during Join is not missed, and the action's callback detaches it
      // again.
      if (!Channel.IsJoined)
      {
        // wait for join success
        var eventAction = new AsyncEventAction<ClientJoinedEventArgs>(
          aea => { Channel.ClientJoined -= aea.EventCallback; });
        Channel.ClientJoined += eventAction.EventCallback;

        Channel.Join();

        eventAction.GetResults();
      }
    }

    protected override void OnStopChannel()
    {
      Channel.Leave();
    }

    /// <summary>
    /// Dispatch order: a typed handler registered for the command, then GenericEventCommandHandler
    /// if it accepts the command, then the base class.
    /// </summary>
    protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
    {
      if (eventHandlers != null &&
          eventHandlers.Contains(receivedCommand.Header.Command))
      {
        // fire event with received event arguments
        eventHandlers[receivedCommand.Header.Command].FireEvent(this, receivedCommand as INetCommandGeneric);
      }
      else
      {
        var h = new GenericEventCommandHandler(this, receivedCommand);
        if (h.CanHandleCommand)
        {
          h.Invoke();
        }
        else
        {
          base.OnEventCommandReceived(client, receivedCommand);
        }
      }
    }

    /// <summary>
    /// Re-sends the command with true for every command that still has handlers, restoring its
    /// subscription on the new connection.
    /// </summary>
    protected override void OnServerReconnected()
    {
      base.OnServerReconnected();
      if (eventHandlers != null)
      {
        foreach (IEventHandlerHost ehh in eventHandlers)
        {
          if (!ehh.IsEmpty)
          {
            SendCommand(ehh.Command, true);
          }
        }
      }
    }

    /// <summary>
    /// Locks this, the same lock as AddEventHandler. Sends the command with false only when the
    /// last handler for it is removed and the client is connected. For a command never subscribed,
    /// ChangeEventHandler adds an empty host, so the result is true and false is still sent if
    /// connected.
    /// </summary>
    protected void RemoveEventHandler<TArgs>(TCmd eventCommand,EventHandler<TArgs> value) where TArgs : EventArgs 
    {
      lock (this)
      {
        if (eventHandlers == null)
        {
          return;
        }

        if (eventHandlers.ChangeEventHandler<TArgs>(eventCommand, evthh =>
                                {
                                  evthh.EventHandler -= value;
                                  return evthh.IsEmpty;
                                }))
        {
          // return if not connected
          if (IsConnected)
          {
            SendCommand(eventCommand, false);
          }
        }
      }
    }

    /// <summary>
    /// Sends the command with true only when the host was empty before this handler was added, that
    /// is, for the first subscriber; later handlers for the same command are only added locally.
    /// Unlike removal, there is no IsConnected check, so SendCommand's exception for a missing
    /// channel reaches the caller.
    /// </summary>
    protected void AddEventHandler<TArgs>(TCmd eventCommand, EventHandler<TArgs> value) where TArgs : EventArgs 
    {
      lock (this)
      {
        if (eventHandlers == null)
        {
          eventHandlers = new EventHandlerCollection();
        }

        if (eventHandlers.ChangeEventHandler<TArgs>(eventCommand, evthh =>
                                {
                                  bool isEmpty = evthh.IsEmpty;
                                  evthh.EventHandler += value;
                                  return isEmpty;
                                }))
        {
          SendCommand(eventCommand, true);
        }
      } 
    }

    /// <summary>
    /// Each fixed-arity overload packs its arguments into an object array in order and sends
    /// synchronously through the protected overload.
    /// </summary>
    public INetCommandGeneric SendCommand(TCmd command)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }

    public INetCommandGeneric SendCommand(TCmd command, object parameter1)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { parameter1 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }

    public INetCommandGeneric SendCommand(TCmd command, object parameter1, object parameter2)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { parameter1, parameter2 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }

    public INetCommandGeneric SendCommand(TCmd command, object parameter1, object parameter2, object parameter3)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { parameter1, parameter2, parameter3 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }

    public INetCommandGeneric SendCommand(TCmd command, object parameter1, object parameter2, object parameter3, object parameter4)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { parameter1, parameter2, parameter3, parameter4 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }
    public INetCommandGeneric SendCommand(TCmd command, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendCommand(netCommand);
    }
    public INetCommandGeneric SendCommand(TCmd command, params object[] parameters)
    {
      // A typed array passed as params, such as a string[] {"a", "b"}, keeps its runtime element
      // type string, so it is wrapped as one parameter instead of being spread into two. Only a
      // genuine object[] supplies the parameter list directly.
      System.Type arrayType = parameters.GetType();
      if (arrayType.IsArray &&
          arrayType.HasElementType &&
          (arrayType.GetElementType() == typeof(object)))
      {
        NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, parameters, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
        return SendCommand(netCommand);
      }
      else
      {
        NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request,new object[]{parameters}, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
        return SendCommand(netCommand);
      }
    }

    /// <summary>
    /// Stamps a new request id, then sends and waits for the reply through SendNetCommand. A
    /// generic reply is returned and an ErrorResponseCommand is turned into its exception. Any
    /// other reply, or a missing channel, ends in InvalidOperationException.
    /// </summary>
    protected INetCommandGeneric SendCommand(INetCommand command)
    {
      // set request id
      command.Header.RequestId = GetNextRequestId();

      ChannelConnection channel = Channel;
      if (channel != null && channel.ChannelInfo != null)
      {
        var result = SendNetCommand(channel.ChannelInfo.Owner, command);
        var genCmd = result as INetCommandGeneric;
        if (genCmd != null)
        {
          return genCmd;
        }

        var errCmd = result as ErrorResponseCommand<TCmd>;
        if (errCmd != null)
        {
          throw errCmd.ToException();
        }
      }

      throw new InvalidOperationException("Channel connection is invalid");
    }

    /// <summary>
    /// Drawn from the shared static counter, so ids are unique across all clients in the process
    /// until the counter wraps.
    /// </summary>
    public uint GetNextRequestId()
    {
      return RequestId.GetNext();
    }

    public Uri GetConnectionUri()
    {
      return GetChannelUri();
    }

    /// <summary>
    /// True if any channel info known to the client carries this service's URI.
    /// </summary>
    public bool IsConnectionAvailable(ChannelClient client)
    {
      Uri channeluri = GetChannelUri();
      return client.GetChannelInfos().Any(ci => ci.ChannelUri == channeluri);
    }
  }
}
