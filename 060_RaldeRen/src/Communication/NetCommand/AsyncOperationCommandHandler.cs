/*
 * Runs a server method whose return type is an asynchronous kind (IAsyncAction, Task, Task<T>,
 * IAsyncOperation<T> or IAsyncOperationWithProgress) through reflection, and posts a completion
 * response to the calling client once it finishes. Each Invoke method first copies the request id
 * and serializer, then calls SaveInvokeAs, and finally attaches a completion callback that ends in
 * PostAsyncOperationCompletedResponse. SaveInvokeAs reports a failed or unusable invocation itself
 * before rethrowing. Every completion or failure path removes the request's entry from the shared
 * cancellation collection and passes any exception through LogAndReplaceForTransport. Errors while
 * sending a response are traced and never rethrown.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using RaldeRen.Communication.Diagnostics;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Adds async invocation to the reflection lookup of the base class; methodInfo, instance and
    /// genericCommand come from there.
    /// </summary>
    public class AsyncOperationCommandHandler<TItf> : GenericCommandHandler<TItf>
    {
        /// <summary>
        /// Channel used to post completion, progress and error commands back to the caller.
        /// </summary>
        private readonly INetCommandClient commandClient;
        /// <summary>
        /// Frame and command versions stamped on every response this handler builds.
        /// </summary>
        private readonly CommandFrameVersion commandFrameVersion;
        private readonly CommandVersion commandVersion;
        /// <summary>
        /// Optional; when present, every response path removes the entry keyed by the request id.
        /// </summary>
        private readonly CancellationTokenSourceCollection? cancellationTokenSources;

        /// <summary>
        /// The base constructor resolves the method from the command name, so the Invoke methods
        /// fail in AssertIsInvokable when no method was found.
        /// </summary>
        internal AsyncOperationCommandHandler(INetCommandClient commandClient, TItf instance, INetCommandGeneric command,
            CommandFrameVersion commandFrameVersion, CommandVersion commandVersion,
            CancellationTokenSourceCollection? cancellationTokenSources = null) : base(instance, command)
        {
            this.commandClient = commandClient;
            this.commandFrameVersion = commandFrameVersion;
            this.commandVersion = commandVersion;
            this.cancellationTokenSources = cancellationTokenSources;
        }

        /// <summary>
        /// Expects the method to return IAsyncAction. withResult is false, so a failed invocation
        /// is answered with an action-shaped error response.
        /// </summary>
        public void InvokeAsyncAction(ClientInfo callbackClient)
        {
            AssertIsInvokable();
            // Copied into locals so the completion lambdas capture plain values for this request.
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            var asyncAction = SaveInvokeAs<IAsyncAction>(callbackClient, "IAsyncAction", false);
            asyncAction.Completed = new AsyncActionCompletedHandler(
                (op, status) => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId, null!, status, op.Exception));
        }

        /// <summary>
        /// Handles a Task without result. convertInValuesFunc may rewrite the argument array after
        /// it is read from the command and before the call.
        /// </summary>
        public void InvokeTask(ClientInfo callbackClient, Func<object?[]?, object?[]?>? convertInValuesFunc = null)
        {
            AssertIsInvokable();
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            var task = SaveInvokeAs<Task>(callbackClient, "Task", false, convertInValuesFunc);
            // ContinueWith runs for every final state (completed, faulted, canceled), and
            // ToAsyncStatus maps that state into the response.
            _ = task.ContinueWith(t => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId, null!, t.ToAsyncStatus(), t.Exception));
        }

        /// <summary>
        /// Typed variant: the result is read through t.Result, which only happens when the status
        /// is Completed.
        /// </summary>
        public void InvokeTask<TResult>(ClientInfo callbackClient)
        {
            AssertIsInvokable();
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            var taskWithResult = SaveInvokeAs<Task<TResult>>(callbackClient, "Task<" + typeof(TResult) + ">");
            _ = taskWithResult.ContinueWith(t => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId,
                                                                                    () => t.Result, t.ToAsyncStatus(), t.Exception));
        }

        /// <summary>
        /// For methods whose Task return type is known only at run time. The result is read by
        /// reflection and may be rewritten by handleResult before serialization.
        /// </summary>
        public void InvokeTaskWithResult(ClientInfo callbackClient, Func<object?[]?, object?[]?>? convertInValuesFunc = null, Func<object?, object?>? handleResult = null)
        {
            AssertIsInvokable();
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            // Only an exact Task return type counts as void. A method returning Task<int> gives
            // false, so an operation response with the result is sent.
            var isVoidTask = methodInfo.ReturnType == typeof(Task);
            var task = SaveInvokeAs<Task>(callbackClient, "Task<?>", !isVoidTask, convertInValuesFunc);
            _ = task.ContinueWith(t => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId,
                                                     isVoidTask ? null : () =>
                                                     {
                                                         // The bool result is ignored. result stays null when
                                                         // the task type has no Result property or carries no
                                                         // real value.
                                                         TaskExtensions.TryGetResultValue(t, out object? result, null);
                                                         if (handleResult != null)
                                                         {
                                                             result = handleResult(result);
                                                         }
                                                         return result;
                                                     }
                                                     , t.ToAsyncStatus(), t.Exception));
        }

        public void InvokeAsyncOperation<TResult>(ClientInfo callbackClient)
        {
            AssertIsInvokable();
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            var asyncOperation = SaveInvokeAs<IAsyncOperation<TResult>>(callbackClient, "IAsyncOperation<" + typeof(TResult) + ">");

            asyncOperation.Completed = new AsyncOperationCompletedHandler<TResult>(
                (op, status) => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId, () => op.GetResults(), status, op.Exception));
        }

        /// <summary>
        /// Besides completion, each progress report is posted as an Event command that carries the
        /// same request id, the progress value and the current status.
        /// </summary>
        public void InvokeAsyncOperationWithProgress<TResult, TProgress>(ClientInfo callbackClient)
        {
            AssertIsInvokable();
            var callbackRequestId = this.genericCommand.Header.RequestId;
            var genericCommandSerializer = this.genericCommand.Serializer;

            var asyncOperation = SaveInvokeAs<IAsyncOperationWithProgress<TResult, TProgress>>(callbackClient, "IAsyncOperationWithProgress<" + typeof(TResult) + ", " + typeof(TProgress) + ">");

            asyncOperation.Progress = new AsyncOperationProgressHandler<TResult, TProgress>(
                (op, progress) =>
                {
                    var status = op.Status;
                    var command = new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationProgress, CommandDirection.Event,
                        new object[] { progress, status }, genericCommandSerializer, commandFrameVersion, commandVersion)
                    {
                        Header = { RequestId = callbackRequestId }
                    };

                    // A failed post is traced and then rethrown into the code that raised the
                    // progress report.
                    try { commandClient.PostNetCommand(callbackClient, command); }
                    catch (Exception ex)
                    {
                        ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Exception, ChannelManagerTraceGroups.Transfer, ex.ToString());
                        throw;
                    }
                });

            asyncOperation.Completed = new AsyncOperationWithProgressCompletedHandler<TResult, TProgress>(
                (op, status) => PostAsyncOperationCompletedResponse(callbackClient, genericCommandSerializer, callbackRequestId, () => op.GetResults(), status, op.Exception));
        }

        /// <summary>
        /// Reports a failure that happened outside the invocation path. action selects the response
        /// shape, and the operation form always carries a null result.
        /// </summary>
        internal void PostAsyncOperationFailedResponse(ClientInfo callbackClient, NetCommandSerializer serializer, uint requestId, bool action, Exception? ex)
        {
            // Done before sending, so the cancellation entry is released even when posting fails.
            cancellationTokenSources?.Remove(requestId);

            try
            {
                ex = LogAndReplaceForTransport(ex);

                var command = action
                    ? serializer.CreateAsyncActionCompletedResponse(requestId, AsyncStatus.Error, ex, commandFrameVersion, commandVersion)
                    : serializer.CreateAsyncOperationCompletedResponse(requestId, null, AsyncStatus.Error, ex, commandFrameVersion, commandVersion);

                commandClient.PostNetCommand(callbackClient, command);
            }
            catch (Exception ex2)
            {
                // Send failures are only traced, because the caller of a completion callback has
                // nobody to report them to.
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Error, ChannelManagerTraceGroups.Transfer, $"Failed to send async response for command '{genericCommand?.Header?.CommandName}' (RequestId={requestId}).");
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, ChannelManagerTraceGroups.Transfer, ex2.ToString());
            }
        }


        /// <summary>
        /// A null getResult selects the action response. Otherwise getResult is called only for
        /// AsyncStatus.Completed, so a result is never read from a faulted or canceled operation.
        /// </summary>
        private void PostAsyncOperationCompletedResponse(ClientInfo callbackClient, NetCommandSerializer serializer, uint requestId, Func<object?> getResult, AsyncStatus status, Exception? ex)
        {
            cancellationTokenSources?.Remove(requestId);

            try
            {
                ex = LogAndReplaceForTransport(ex);

                // Example: status Error with a getter gives an operation response with result
                // null, status Error and the replaced exception.
                var command = getResult == null
                    ? serializer.CreateAsyncActionCompletedResponse(requestId, status, ex, commandFrameVersion, commandVersion)
                    : serializer.CreateAsyncOperationCompletedResponse(requestId, status == AsyncStatus.Completed ? getResult() : null, status, ex, commandFrameVersion, commandVersion);
                commandClient.PostNetCommand(callbackClient, command);
            }
            catch (Exception ex2)
            {
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Error, ChannelManagerTraceGroups.Transfer, $"Failed to send async response for command '{genericCommand?.Header?.CommandName}' (RequestId={requestId}).");
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Verbose, ChannelManagerTraceGroups.Transfer, ex2.ToString());
            }
        }

        /// <summary>
        /// Invokes the resolved method with arguments taken from the command. If the call throws,
        /// or returns something that is not a T, an error response is posted and the exception is
        /// rethrown. withResult true sends the operation shape (a getter returning null); false
        /// sends the action shape.
        /// </summary>
        private T SaveInvokeAs<T>(ClientInfo callbackClient, string resultTypeInfo, bool withResult = true, Func<object?[]?, object?[]?>? convertInValuesFunc = null) where T : class
        {
            try
            {
                var parameters = this.methodInfo.GetParameters();

                var inValues = GetInValues(parameters, null);
                if (convertInValuesFunc != null)
                {
                    inValues = convertInValuesFunc(inValues);
                }

                // The as-cast turns both a null return and a return of another type into null,
                // which then raises InvalidOperationException.
                var result = this.methodInfo.Invoke(this.instance, inValues) as T;
                if (result == null)
                {
                    throw new InvalidOperationException($"Method '{this.methodInfo.Name}' is not executable as {resultTypeInfo}>");
                }

                return result;
            }
            catch (Exception ex)
            {
                // Reached for argument errors and for exceptions thrown synchronously by the
                // method itself, which reflection delivers wrapped.
                PostAsyncOperationCompletedResponse(callbackClient, this.genericCommand.Serializer, this.genericCommand.Header.RequestId,
                    withResult ? () => null: null!, AsyncStatus.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Declares that a non-null argument gives a non-null result.
        /// </summary>
        [return: NotNullIfNotNull("ex")]
        public Exception? LogAndReplaceForTransport(Exception? ex)
        {
            if (ex != null)
            {
                // GetBaseException unwraps the chain, such as a TargetInvocationException or
                // AggregateException, to the innermost exception, which is what gets traced.
                ex = ex.GetBaseException();
                ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Exception, ChannelManagerTraceGroups.Transfer, ex.ToString());

                // Only the command name goes to the client; the traced details stay on the server
                // side.
                ex = new InvalidOperationException("An error occurred when calling the server-function \"" + this.genericCommand.Header.CommandName + "\", please have a look at the server log for a more detailed analysis.");
            }

            return ex;
        }
    }
}
