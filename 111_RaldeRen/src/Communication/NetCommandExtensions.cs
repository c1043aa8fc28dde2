/*
 * Helpers that turn the outcome of an asynchronous service call into a response posted to the
 * requesting client. ContinueWithNetCommandResponse waits for the task and hands it to a response
 * factory; if the call returned null, it substitutes a faulted task. CreateAsyncNetCommandResponse
 * builds an AsyncOperationCompleted response tied to the request. GetResultOrNullObject supplies
 * the result value only for successful tasks.
 */
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication
{
    internal static class NetCommandExtensions
    {
        public static void ContinueWithNetCommandResponse(this Task task, INetCommandClient netCommandClient, ClientInfo clientInfo, System.Func<Task, NetCommandGeneric<AsyncCommandBase>> responseCommandFunc)
        {
            if (task == null)
            {
                // A null task is turned into a faulted task, so the client still gets a response
                // carrying the exception instead of waiting forever.
                netCommandClient.PostNetCommand(clientInfo, responseCommandFunc(Task.FromException(new System.NullReferenceException("Async method returned null instead of task instance"))));
            }
            else
            {
                // No continuation filter is given, so the response is posted whether the task
                // succeeded, faulted or was canceled.
                task.ContinueWith(t =>
                {
                    netCommandClient.PostNetCommand(clientInfo, responseCommandFunc(t));
                },
                            TaskContinuationOptions.RunContinuationsAsynchronously);
            }
        }

        public static void ContinueWithNetCommandResponse<T>(this Task<T> task, INetCommandClient netCommandClient, ClientInfo clientInfo, System.Func<Task<T>, NetCommandGeneric<AsyncCommandBase>> responseCommandFunc)
        {
            if (task == null)
            {
                // This is the generic twin of the branch above: the client still gets a faulted
                // response.
                netCommandClient.PostNetCommand(clientInfo, responseCommandFunc(Task.FromException<T>(new System.NullReferenceException("Async method returned null instead of task instance"))));
            }
            else
            {
                task.ContinueWith(t =>
                {
                    netCommandClient.PostNetCommand(clientInfo, responseCommandFunc(t));
                },
                            TaskContinuationOptions.RunContinuationsAsynchronously);
            }
        }

        public static NetCommandGeneric<AsyncCommandBase> CreateAsyncNetCommandResponse<TSerializer, TCmd>(this NetCommandClientBase<TSerializer, TCmd> netCommandClient,
                                                                                                              INetCommandGeneric receivedCommand,
                                                                                                              params object[] parameters)
            where TSerializer : NetCommandSerializer, new()
        {
            // Reuses the serializer of the received command and the frame and command versions of
            // this client.
            NetCommandGeneric<AsyncCommandBase> responseCommand = new NetCommandGeneric<AsyncCommandBase>(AsyncCommandBase.AsyncOperationCompleted, CommandDirection.Response,
                                                                                                          parameters,
                                                                                                          receivedCommand.Serializer,
                                                                                                          netCommandClient.CommandFrameVersion, netCommandClient.CommandVersion);
            // Copying the request id lets the caller match this response to its pending request.
            responseCommand.Header.RequestId = receivedCommand.Header.RequestId;
            return responseCommand;
        }

        /// <summary>
        /// Returns null for faulted or canceled tasks instead of reading Result, which would throw
        /// for those states.
        /// </summary>
        public static object? GetResultOrNullObject<T>(this Task<T> task) =>
            task.Status != TaskStatus.RanToCompletion
                ? null
                : task.Result;
    }
}
