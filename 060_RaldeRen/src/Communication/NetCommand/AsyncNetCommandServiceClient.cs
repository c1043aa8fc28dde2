/*
 * Extends the synchronous service client with request/response operations that complete later.
 * Each Send* call wraps the command in an async result object with a fresh request id, records it
 * in a pending list and posts the command without waiting. OnResponseCommandReceived later matches
 * a reply by that id, removes the entry and completes it, while either disconnect hook fails every
 * entry still pending. Callback variants also register a delegate per command under a new Guid,
 * sent as the first request parameter, and OnEventCommandReceived routes matching server events to
 * that delegate instead of the base event handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
  public class AsyncNetCommandServiceClient<T, TItf, TCmd> : NetCommandServiceClient<T, TItf, TCmd>
    where T : AsyncNetCommandSerializer, new()
  {
    /// <summary>
    /// One registered callback: the delegate to invoke, the command it belongs to and the Guid that
    /// incoming events must carry to reach it.
    /// </summary>
    internal class CallbackHandler
    {
      public Guid Id { get; set; }
      public TCmd Command { get; set; }
      public Delegate Method { get; set; }
    }

    /// <summary>
    /// Keyed by command, so at most one callback handler exists per command value.
    /// </summary>
    internal class CallbackHandlerCollection : KeyedCollection<TCmd, CallbackHandler>
    {
      protected override TCmd GetKeyForItem(CallbackHandler item)
      {
        return item.Command;
      }
    }

    /// <summary>
    /// Passed to each async result when it is created, so changing it does not affect requests
    /// already sent. Both constructors start it at AsyncNetCommandBase.TimeoutInfinite.
    /// </summary>
    public TimeSpan AsyncOperationTimeout { get; set; }

    /// <summary>
    /// Requests awaiting a response. Every access in this class locks the list's
    /// ICollection.SyncRoot: adding, response matching and disconnect cleanup.
    /// </summary>
    private readonly List<IAsyncNetCommand<TCmd>> asyncNetCommandResponses = new List<IAsyncNetCommand<TCmd>>();

    /// <summary>
    /// Guarded by its own ICollection.SyncRoot in both the registration and lookup paths.
    /// </summary>
    private CallbackHandlerCollection registeredCallbacks = new CallbackHandlerCollection();


    public AsyncNetCommandServiceClient()
    {
      // With no wrapped object supplied, this instance itself becomes the event client.
      eventClient = this;
      AsyncOperationTimeout = AsyncNetCommandBase<TCmd>.TimeoutInfinite;
    }

    public AsyncNetCommandServiceClient(object eventClient) : base(eventClient)
    {
      AsyncOperationTimeout = AsyncNetCommandBase<TCmd>.TimeoutInfinite;
    }

    protected override void OnServerDisconnected()
    {
      // Pending requests are failed before the base handling runs, so their callers get an error
      // rather than waiting on a dropped connection.
      FinishPendigAsyncOperations();
      base.OnServerDisconnected();
    }

    protected override void OnDisconnected()
    {
      FinishPendigAsyncOperations();
      base.OnDisconnected();
    }

    /// <summary>
    /// Completes every pending request with a NetCommandsServerDisconnectException naming the
    /// channel URI and empties the list. A response arriving after this finds no entry and is only
    /// logged as unhandled.
    /// </summary>
    private void FinishPendigAsyncOperations()
    {
      lock (((ICollection)asyncNetCommandResponses).SyncRoot)
      {
        foreach (IAsyncNetCommand<TCmd> itm in asyncNetCommandResponses)
        {
          itm.SetErrorResponse(new NetCommandsServerDisconnectException("Disconnect: " + Channel.ChannelUri));
        }

        asyncNetCommandResponses.Clear();
      }
    }

    /// <summary>
    /// A callback event of the server carries the id of the registered handler first and then the
    /// arguments of its delegate.
    /// </summary>
    protected override void OnEventCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
    {
      // The handler is looked up under the lock but invoked after the lock is released, so the
      // delegate runs without holding the registration lock.
      CallbackHandler hndl = null;
      lock (((ICollection)registeredCallbacks).SyncRoot)
      {
        if (registeredCallbacks.Contains(receivedCommand.Header.Command))
        {
          hndl = registeredCallbacks[receivedCommand.Header.Command];
        }
      }

      // The event goes to the callback only if its first parameter is a Guid equal to the current
      // handler's id. A handler replaced by a later registration has a new id, so events still
      // tagged with the old one fall through to the base handling.
      if (hndl != null && receivedCommand is INetCommandGeneric genericCommand && genericCommand.Parameters?.Length > 0
          && genericCommand.GetParameter(0) is Guid id && id == hndl.Id)
      {
        // The Guid is dropped and the rest become the delegate's arguments: parameters [id, 5,
        // "done"] invoke the delegate as (5, "done"). DynamicInvoke wraps an exception thrown by
        // the delegate in a TargetInvocationException.
        hndl.Method.DynamicInvoke(genericCommand.Parameters.Skip(1).ToArray());
        return;
      }

      base.OnEventCommandReceived(client, receivedCommand);
    }

    protected override void OnResponseCommandReceived(ClientInfo client, NetCommandBase<TCmd> receivedCommand)
    {
      // Only command values marked as async by AsyncCommandEnumValues are matched against pending
      // requests; all others take the base synchronous response path.
      if (AsyncCommandEnumValues<TCmd>.IsAsyncCommand(receivedCommand.Header.Command))
      {
        // enter critical section
        lock (((ICollection)asyncNetCommandResponses).SyncRoot)
        {
          // Matched by the request id stamped in PostAsyncRequest; SingleOrDefault throws if two
          // pending entries carry the same id.
          var asyncCmdEntry = asyncNetCommandResponses.SingleOrDefault(itm => itm.RequestId == receivedCommand.Header.RequestId);

          // The entry is removed before it is completed, so a second reply with the same id finds
          // nothing and is logged as unhandled rather than completing the result twice.
          if (asyncCmdEntry != null)
          {
            // remove operation from command list
            asyncNetCommandResponses.Remove(asyncCmdEntry);

            // set response to async command and signal waiting thread
            asyncCmdEntry.SetResponse(receivedCommand);

            // done processing
            TraceSource.WriteLine(DebugTraceLevel.Verbose, NetCommandsTraceGroups.Transfer, $"Async NetCommand Response Received: Recipient={client}, Command={receivedCommand}");
            // Returning here skips the error trace below, which is reached only when no pending
            // entry matched.
            return;
          }
        }

        // log unhandled response
        TraceSource.WriteLine(DebugTraceLevel.Error, NetCommandsTraceGroups.Transfer, $"Unhandled Async NetCommand Response Received: Recipient={client}, Command={receivedCommand}");
      }
      else
      {
        base.OnResponseCommandReceived(client, receivedCommand);
      }
    }

    /// <summary>
    /// Called by PostAsyncRequest before the command is posted, so the entry exists by the time its
    /// response can arrive.
    /// </summary>
    private void AddAsyncNetCommand(IAsyncNetCommand<TCmd> asyncNetCommand)
    {
      lock (((ICollection)asyncNetCommandResponses).SyncRoot)
      {
        asyncNetCommandResponses.Add(asyncNetCommand);
      }
    }

    /// <summary>
    /// Builds a parameterless request and hands it to the protected overload, which creates the
    /// pending result.
    /// </summary>
    public IAsyncAction SendAsyncAction<TRes>(TCmd command)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncAction(netCommand);
    }

    public IAsyncAction SendAsyncAction<TRes>(TCmd command, object parameter1)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncAction(netCommand);
    }

    public IAsyncAction SendAsyncAction<TRes>(TCmd command, params object[] parameters)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, parameters, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncAction(netCommand);
    }

    /// <summary>
    /// The action gets a new id from the shared request counter, the command value and the current
    /// AsyncOperationTimeout.
    /// </summary>
    protected IAsyncAction SendAsyncAction(NetCommandBase<TCmd> command)
    {
      // create result and set as pending operation
      return PostAsyncRequest(
        new AsyncNetCommandAction<TCmd>(GetNextRequestId(), command.Header.Command, AsyncOperationTimeout),
        command);
    }

    public IAsyncOperation<TRes> SendAsyncOperation<TRes>(TCmd command)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperation<TRes>(netCommand);
    }

    public IAsyncOperation<TRes> SendAsyncOperation<TRes>(TCmd command, object parameter1)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperation<TRes>(netCommand);
    }

    public IAsyncOperation<TRes> SendAsyncOperation<TRes>(TCmd command, object parameter1, object parameter2)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1, parameter2 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperation<TRes>(netCommand);
    }

    public IAsyncOperation<TRes> SendAsyncOperation<TRes>(TCmd command, object parameter1, object parameter2, object parameter3)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1, parameter2, parameter3 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperation<TRes>(netCommand);
    }

    public IAsyncOperation<TRes> SendAsyncOperation<TRes>(TCmd command, params object[] parameters)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, parameters, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperation<TRes>(netCommand);
    }

    /// <summary>
    /// Same path as the action form, but the result is typed by TRes.
    /// </summary>
    protected IAsyncOperation<TRes> SendAsyncOperation<TRes>(NetCommandBase<TCmd> command)
    {
      // create result and set as pending operation
      return PostAsyncRequest(
        new AsyncNetCommandOperation<TCmd, TRes>(GetNextRequestId(), command.Header.Command, AsyncOperationTimeout),
        command);
    }

    /// <summary>
    /// Task wrappers: the untyped forms go through SendAsyncAction with object as type argument,
    /// the typed forms through SendAsyncOperation, and AsTask converts the returned result.
    /// </summary>
    public Task SendTask(TCmd command)
    {
      return SendAsyncAction<object>(command).AsTask();
    }
    public Task SendTask(TCmd command, params object[] parameters)
    {
      return SendAsyncAction<object>(command,parameters).AsTask();
    }
    public Task<TRes> SendTask<TRes>(TCmd command)
    {
      return SendAsyncOperation<TRes>(command).AsTask();
    }

    public Task<TRes> SendTask<TRes>(TCmd command, params object[] parameters)
    {
      return SendAsyncOperation<TRes>(command, parameters).AsTask();
    }

    public IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(TCmd command)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new object[] { }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperationWithProgress<TRes, TProg>(netCommand);
    }

    public IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(TCmd command, object parameter1)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperationWithProgress<TRes, TProg>(netCommand);
    }

    public IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(TCmd command, object parameter1, object parameter2)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1, parameter2 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperationWithProgress<TRes, TProg>(netCommand);
    }

    public IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(TCmd command, object parameter1, object parameter2, object parameter3)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, new[] { parameter1, parameter2, parameter3 }, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperationWithProgress<TRes, TProg>(netCommand);
    }

    public IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(TCmd command, params object[] parameters)
    {
      NetCommandGeneric<TCmd> netCommand = new NetCommandGeneric<TCmd>(command, CommandDirection.Request, parameters, CommandFactory.NetCommandSerializer, commandFrameVersion, commandVersion);
      return SendAsyncOperationWithProgress<TRes, TProg>(netCommand);
    }

    /// <summary>
    /// Creates a result that also carries progress of type TProg, then posts it like the other
    /// forms.
    /// </summary>
    protected IAsyncOperationWithProgress<TRes, TProg> SendAsyncOperationWithProgress<TRes, TProg>(NetCommandBase<TCmd> command)
    {
      // create result and set as pending operation
      return PostAsyncRequest(
        new AsyncNetCommandOperationWithProgress<TCmd, TRes, TProg>(GetNextRequestId(), command.Header.Command, AsyncOperationTimeout),
        command);
    }

    /// <summary>
    /// Final step of every async send. Without a usable channel the result is failed with an
    /// InvalidOperationException and returned without being recorded or sent, so callers get a
    /// result object instead of a thrown exception. Otherwise the result is recorded first, then
    /// its request id is copied into the command header, then the command is posted without
    /// waiting. Recording after posting could let a fast response arrive before its entry exists.
    /// </summary>
    protected Tao PostAsyncRequest<Tao>(Tao result, INetCommand command) where Tao : IAsyncNetCommand<TCmd>
    {
      ChannelConnection channel = Channel;
      if (channel == null || channel.ChannelInfo == null)
      {
        result.SetErrorResponse(new InvalidOperationException("invalid channel connection"));
        return result;
      }

      // store async operation in collection
      AddAsyncNetCommand(result);

      // set request id
      command.Header.RequestId = result.RequestId;

      // post command
      PostNetCommand(channel.ChannelInfo.Owner, command);

      return result;
    }

    /// <summary>
    /// Each call creates a new Guid and replaces any handler already registered for the command.
    /// Only the most recent callback per command is reachable, and events bearing an older id go to
    /// the base handling.
    /// </summary>
    private CallbackHandler AddCallbackHandler(TCmd command, Delegate callback)
    {
      CallbackHandler hndl = new CallbackHandler()
      {
        Id = Guid.NewGuid(),
        Command = command,
        Method = callback,
      };

      lock (((ICollection)registeredCallbacks).SyncRoot)
      {
        if (registeredCallbacks.Contains(command))
        {
          registeredCallbacks.Remove(command);
        }
        registeredCallbacks.Add(hndl);
      }

      return hndl;
    }

    /// <summary>
    /// The handler's Guid is sent as the first request parameter, ahead of parameter1; incoming
    /// events are matched against this id.
    /// </summary>
    public Task SendTaskWithCallback(TCmd command, Delegate callback, object parameter1)
    {
      CallbackHandler hndl = AddCallbackHandler(command, callback);
      return SendTask(command, hndl.Id, parameter1);
    }

    public Task<TRes> SendTaskWithCallback<TRes>(TCmd command, Delegate callback, object parameter1)
    {
      CallbackHandler hndl = AddCallbackHandler(command, callback);
      return SendTask<TRes>(command, hndl.Id, parameter1);
    }

    public IAsyncOperation<TRes> SendAsyncOperationWithCallback<TRes>(TCmd command, Delegate callback, object parameter1)
    {
      CallbackHandler hndl = AddCallbackHandler(command, callback);
      return SendAsyncOperation<TRes>(command, hndl.Id, parameter1);
    }

    /// <summary>
    /// Synchronous form: the handler is registered before the blocking send, so callback events
    /// arriving while the request is still running can already be routed.
    /// </summary>
    public INetCommandGeneric SendCommandWithCallback(TCmd command, Delegate callback, object parameter1)
    {
      CallbackHandler hndl = AddCallbackHandler(command, callback);
      return SendCommand(command, hndl.Id, parameter1);
    }
  }
}
