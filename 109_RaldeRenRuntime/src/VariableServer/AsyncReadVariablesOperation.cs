/*
 * Reads variable values for one request across the channels that hold them and collects the
 * results in a single RemVariableValueResultCollection. Start sends one read per channel with the
 * operation id. Channels whose request fails get error results at once and are left out of the
 * wait. Each later channel callback goes through CompleteChannel, which applies its values to the
 * collection and marks the channel done. Once every started channel has completed, the collected
 * values and the success flag become the operation's result.
 */
namespace RaldeRen.Runtime.VariableServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.VariableServer.VariableObjects;

    public class AsyncReadVariablesOperation : AsyncDriverOperation<RemReadVariableValuesResult>
    {
        private readonly RemVariableValueResultCollection variableValueResults;

        internal static AsyncReadVariablesOperation Create(RemVariableValueResultCollection variableValueResults)
        {
            return new AsyncReadVariablesOperation(variableValueResults);
        }
        
        private AsyncReadVariablesOperation(RemVariableValueResultCollection variableValueResults)
        {
            this.variableValueResults = variableValueResults;

        }

        internal void ReadRequestFailed(DataChannelObject dataChannelObject, IEnumerable<IVariableValueObject> channelValues)
        {
            var currentTimestamp = FastDateTime.Now;
            // Only variables whose handles belong to this request's collection are marked, and all
            // of them get the same timestamp, taken once.
            foreach (var channelValue in channelValues.Where(variable => this.variableValueResults.Contains(variable.VariableHandle)))
            {
                this.variableValueResults.SetErrorResult(channelValue.VariableHandle, currentTimestamp);
            }
        }

        protected override RemReadVariableValuesResult GetCollectedResultData()
        {
            return new RemReadVariableValuesResult()
                       {
                           VariableValues = variableValueResults.GetResults(),
                           Succeeded = variableValueResults.Succeeded
            };
        }

        internal void CompleteChannel(DataChannelObject channel, Action<RemVariableValueResultCollection> action)
        {
            CompleteChannel(channel, () => action(variableValueResults));
        }

        internal Task<RemReadVariableValuesResult> Start()
        {
            // No cancellation token is passed, so the read waits until every started channel
            // completes.
            return base.Start(ExecuteReadOnChannels, CancellationToken.None);
        }

        private Task<DataChannelObject[]> ExecuteReadOnChannels(Guid operationId)
        {
            // A variable goes to a channel only when it is present, readable from the channel and
            // not required to be active. With AvoidCache set, none are sent. When nothing is sent
            // the array is empty, and the base class completes the result at once.
            var channelObjectsReadTask = variableValueResults.VariableObjects.Where(variable =>
                                                                                        variable != null && !variableValueResults.AvoidCache && !variable.MustBeActive &&
                                                                                        variable.IsReadFromChannelAllowed).GroupBy(variable => variable.VariableInstance.Channel)
                .Select(async channelValues =>
                            {
                                if (!await channelValues.Key.AsyncReadValuesAsync(operationId, channelValues.ToArray())
                                     .ConfigureAwait(false))
                                {
                                    // Returning null keeps the failed channel out of the set of
                                    // channels the base class waits for.
                                    ReadRequestFailed(channelValues.Key, channelValues);
                                    return null;
                                }
                                return channelValues.Key;
                            });

            return Task.WhenAll(channelObjectsReadTask);
        }
    }
}
