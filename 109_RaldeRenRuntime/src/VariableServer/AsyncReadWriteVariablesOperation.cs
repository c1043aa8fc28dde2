/*
 * Runs a variable write as an AsyncDriverOperation and reports a RemWriteVariableValuesResult.
 * Each Create builds an instance and calls a Start overload, which passes the base Start a
 * callback that takes the operation's Guid. The callback returns null, and the collected result
 * always reports failure with no error codes. The three collection classes below are named
 * string-keyed concurrent dictionaries or a list.
 */
namespace RaldeRen.Runtime.VariableServer
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using RaldeRen.RemoteService;
    using RaldeRen.Runtime.VariableServer.ClientStub;
    using RaldeRen.RuntimeManagement;

    public class AsyncWriteVariablesOperation : AsyncDriverOperation<RemWriteVariableValuesResult>
    {
        /// <summary>
        /// Entry point for writes addressed by value handle; the caller awaits the task returned by
        /// the base Start.
        /// </summary>
        public static Task<RemWriteVariableValuesResult> Create(RemClientInformation clientInformation, ChannelManager channelManager, RemValueHandle[] valueHandles, ClientChangeHandler clientChangeHandler)
        {
            var operation = new AsyncWriteVariablesOperation(clientInformation, channelManager, clientChangeHandler);
            return operation.Start(valueHandles);
        }

        /// <summary>
        /// Same path as the handle overload, for values addressed by full name.
        /// </summary>
        public static Task<RemWriteVariableValuesResult> Create(RemClientInformation clientInformation, ChannelManager channelManager, RemValueWithFullName[] valueWithNames, ClientChangeHandler clientChangeHandler)
        {
            var operation = new AsyncWriteVariablesOperation(clientInformation, channelManager, clientChangeHandler);
            return operation.Start(valueWithNames);
        }

        private AsyncWriteVariablesOperation(RemClientInformation clientInformation, ChannelManager channelManager, ClientChangeHandler clientChangeHandler)
        {
        }

        private Task<RemWriteVariableValuesResult> Start(RemValueHandle[] valueHandles)
        {
            // CancellationToken.None means no caller token can cancel this operation.
            return this.Start(this.InvokeWriteOnChannelsAsync, System.Threading.CancellationToken.None);
        }

        private Task<RemWriteVariableValuesResult> Start(RemValueWithFullName[] valueWithNames)
        {
            return this.Start(this.InvokeWriteOnChannelsAsync, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// The base class supplies the Guid that identifies this operation run.
        /// </summary>
        private Task<DataChannelObject[]> InvokeWriteOnChannelsAsync(Guid operationId)
        {
            return null;
        }

        protected override RemWriteVariableValuesResult GetCollectedResultData()
        {
            // The result ignores all inputs: Succeeded is false and ErrorCodes is null on every
            // call.
            return new RemWriteVariableValuesResult() { Succeeded = false, ErrorCodes = null };
        }
    }

    internal class UnitClassObjectCollection : ConcurrentDictionary<string, UnitClassObject>
    {
    }

    internal class DataChannelObjectCollection : List<DataChannelObject>
    {
    }

    internal class VariableGroupActivationCollection : ConcurrentDictionary<string, VariableGroupActivation>
    {
    }
}
