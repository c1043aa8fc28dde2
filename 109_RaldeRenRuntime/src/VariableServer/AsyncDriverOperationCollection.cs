/*
 * Holds asynchronous driver operations by operation id, so that GetAsyncDriverOperation can look
 * them up later. It also registers and starts variable read operations.
 */
namespace RaldeRen.Runtime.VariableServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;
    using RaldeRen.RemoteService;

    public class AsyncDriverOperationCollection : ConcurrentDictionary<Guid, IAsyncDriverOperation>
    {
        public void Add(IAsyncDriverOperation asyncDriverOperation)
        {
            // The result of TryAdd is ignored, so an operation whose id is already present is not
            // stored and no error is raised.
            TryAdd(asyncDriverOperation.OperationId, asyncDriverOperation);
        }

        internal T GetAsyncDriverOperation<T>(Guid operationId)
            where T : class, IAsyncDriverOperation
        {
            IAsyncDriverOperation operation;
            if (!TryGetValue(operationId, out operation))
            {
                return null;
            }

            // Returns null both for an unknown id and for an operation of another type.
            return operation as T;
        }

        internal Task<RemReadVariableValuesResult> RunAsync(RemVariableValueResultCollection valueResultCollection)
        {
            var asyncRead = AsyncReadVariablesOperation.Create(valueResultCollection);
            
            if (TryAdd(asyncRead.OperationId, asyncRead))
            {
                return asyncRead.Start();    
            }

            // If registration fails, no read is started and the caller gets an already completed
            // result with no values and Succeeded false.
            return Task.FromResult(new RemReadVariableValuesResult { VariableValues = Array.Empty<RemVariableValue>(), Succeeded = false });
        }
    }
}
