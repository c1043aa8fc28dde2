/*
 * Collects one client's batch of variable writes, checks each target, converts the values and
 * groups the requests by the handle of the value instance they address. Each group is then merged
 * into one write to the variable cache. AssembleValues fills resultValues and requestHandlers,
 * LockAsync takes every target's writer lock, and SendValuesToCacheAsync merges, writes the
 * successful values and fires change events. UpdateResults later copies per-handle outcomes back.
 * Each request handler holds the same RemVariableErrorCode object that sits in resultValues, so
 * setting its ErrorCode changes what GetResults returns.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.VariableServer
{
    internal class RemVariableValueRequestCollection
    {
        /// <summary>
        /// Keyed by the value instance's handle, not the variable's, so requests on different
        /// variable objects that share that handle land in one group and become one write.
        /// </summary>
        private readonly ConcurrentDictionary<uint, VariableValueRequestHandlerCollection> requestHandlers = new ConcurrentDictionary<uint, VariableValueRequestHandlerCollection>();
        /// <summary>
        /// One entry per request in request order, rejected ones included; it is null until
        /// AssembleValues runs, so GetResults needs that call first.
        /// </summary>
        private List<RemVariableErrorCode> resultValues;
        private readonly RemClientInformation writtenByClientInformation;
        private readonly ChannelManager channelManager;
        /// <summary>
        /// One lock per distinct variable instance; TryAdd keeps the first entry when a batch names
        /// an instance twice, so LockAsync never waits on the same lock twice.
        /// </summary>
        private ConcurrentDictionary<IVariableValueObject, AsyncLock> writerLocks = new ConcurrentDictionary<IVariableValueObject, AsyncLock>();
        private bool? succeeded;

        /// <summary>
        /// Lets only one collection at a time request its set of writer locks, so two sets that
        /// overlap cannot each hold a part the other is waiting for.
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim LockAcquisitionGate = new System.Threading.SemaphoreSlim(1, 1);

        internal RemVariableValueRequestCollection(RemClientInformation clientInformation, ChannelManager channelManager)
        {
            this.writtenByClientInformation = clientInformation;
            this.channelManager = channelManager;
        }

        public void AssembleValues(RemValueWithFullName[] valueNames)
        {
            // Replaces any earlier result list; the capacity fits because AddVariable adds exactly
            // one result per request on every path.
            this.resultValues = new List<RemVariableErrorCode>(valueNames.Length);
            foreach (var remValueWithFullName in valueNames)
            {
                var variable = this.channelManager.GetVariableInfo(remValueWithFullName.VariableFullName);
                this.AddVariable(variable, remValueWithFullName.Value, remValueWithFullName.ChangeSource);
            }
        }

        public void AssembleValues(RemValueHandle[] valuesWithHandle)
        {
            this.resultValues = new List<RemVariableErrorCode>(valuesWithHandle.Length);
            foreach (var remValueWithHandle in valuesWithHandle)
            {
                var variable = this.channelManager.GetVariableInstance(remValueWithHandle.VariableHandle);
                this.AddVariable(variable, remValueWithHandle.Value, remValueWithHandle.ChangeSource);
            }
        }

        public bool Succeeded => this.succeeded == true;

        /// <summary>
        /// Lazy iterator: nothing is merged until it is enumerated. A group that cannot produce a
        /// value sets succeeded to false and is left out of the sequence.
        /// </summary>
        public IEnumerable<VariableWithValue> GetVariablesWithValues()
        {
            foreach (var variableValueRequestHandlerCollection in this.requestHandlers.Values)
            {
                if (!variableValueRequestHandlerCollection.TryGetVariableWithValue(out var variableWithValue))
                {
                    succeeded = false;
                }
                else
                {
                    yield return variableWithValue;
                }
            }
        }

        public RemVariableErrorCode[] GetResults()
        {
            return this.resultValues.ToArray();
        }

        /// <summary>
        /// Unknown handles are ignored. Each call overwrites succeeded, so after several calls it
        /// reflects only the most recent one.
        /// </summary>
        public void UpdateResults(RemVariableErrorCode remVariableErrorCode)
        {
            if (!requestHandlers.TryGetValue(remVariableErrorCode.VariableHandle, out var variableValueRequestHandlerCollection))
            {
                return;
            }

            // Also updates the matching entries in resultValues, because the handlers share those
            // objects.
            foreach (var variableValueRequestHandler in variableValueRequestHandlerCollection)
            {
                variableValueRequestHandler.UpdateResult(remVariableErrorCode.ErrorCode);
            }

            if (remVariableErrorCode.ErrorCode != RemVariableValueErrorCode.Succeeded)
            {
                if (variableValueRequestHandlerCollection.TryGetVariableWithValue(out var variableWithValue) && variableWithValue != null)
                {
                    variableWithValue.Succeeded = false;
                }
                succeeded = false;
            }
            else
            {
                succeeded = true;
            }
        }

        /// <summary>
        /// Rejected requests (variable missing, no write access, client-internal) record an error
        /// and queue nothing. A variable that does not work internally is still queued, but its
        /// result starts as NotSupported.
        /// </summary>
        private void AddVariable(IVariableObject variable, object value, RemChangeSources remChangeSources)
        {
            if (variable == null)
            {
                this.resultValues.Add(new RemVariableErrorCode { VariableHandle = 0, ErrorCode = RemVariableValueErrorCode.VariableNotFound });
                return;
            }

            if (!variable.ValueInstance.HasWriteAccess || variable.ValueInstance.IsClientInternal)
            {
                this.resultValues.Add(new RemVariableErrorCode { VariableHandle = variable.VariableHandle, ErrorCode = RemVariableValueErrorCode.NoWriteAccess });
                return;
            }
            writerLocks.TryAdd(variable.VariableInstance, variable.VariableInstance.WriterLock);
            var resultValue = new RemVariableErrorCode { VariableHandle = variable.VariableHandle, ErrorCode = variable.VariableInstance.WorksInternal ? RemVariableValueErrorCode.Succeeded : RemVariableValueErrorCode.NotSupported };
            this.resultValues.Add(resultValue);
            var requestHandlerCollection = this.requestHandlers.GetOrAdd(variable.ValueInstance.VariableHandle, new VariableValueRequestHandlerCollection());

            // Arrays are reshaped to the structure of the current value: as a structure for
            // Object-typed variables, element by element otherwise. Scalars are converted with the
            // invariant culture, so text numbers parse the same on any locale.
            if (value is Array array)
            {
                if (variable.DataType == TypeCode.Object)
                {
                    value = value.ConvertToOrgTypeStruct(variable.ValueInstance.Value, out var _);
                }
                else
                {
                    value = variable.DataType.ConvertToOrgTypeArray(variable.ValueInstance.Value as Array, array, out var _);
                }
            }
            else
            {
                value = variable.DataType.ChangeToDataType(value, CultureInfo.InvariantCulture);
            }

            requestHandlerCollection.Add(new VariableValueRequestHandler { Variable = variable, ResultValue = resultValue, Value = value, Sources = remChangeSources });
        }

        public bool Contains(uint variableHandle)
        {
            return this.requestHandlers.ContainsKey(variableHandle);
        }

        /// <summary>
        /// Sets succeeded to true first; ToArray then runs every merge once, and any failure sets
        /// it back to false.
        /// </summary>
        public async Task SendValuesToCacheAsync()
        {
            this.succeeded = true;
            var variables = GetVariablesWithValues().ToArray();
            foreach (var variablesWithValue in variables)
            {
                if (variablesWithValue.Succeeded)
                {
                    variablesWithValue.ExecuteWriteToCache();
                }
                else
                {
                    this.succeeded = false;
                }
            }

            // Change events fire concurrently for every merged value, failed ones included, tagged
            // with the writing client's id.
            await Task.WhenAll(variables.Select(vwv => vwv.FireChangeEventsAsync(this.writtenByClientInformation.ClientId)))
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// The gate is released once all locks are held or acquisition throws. The locks themselves
        /// stay held until the returned object is disposed.
        /// </summary>
        public async Task<IDisposable> LockAsync()
        {
            await LockAcquisitionGate.WaitAsync().ConfigureAwait(false);
            try
            {
                return new WriterLock(await Task.WhenAll(this.writerLocks.Values.Select(al => al.LockAsync())).ConfigureAwait(false));
            }
            finally
            {
                LockAcquisitionGate.Release();
            }
        }

        /// <summary>
        /// All requests for one value instance. The first successful merge is cached in
        /// variableWithValue.
        /// </summary>
        public class VariableValueRequestHandlerCollection : List<VariableValueRequestHandler>
        {
            private VariableWithValue variableWithValue;

            /// <summary>
            /// Null means more than one request, so the caller must merge. False means the single
            /// value would not convert to a process value, and the result is marked TypeMismatch.
            /// Reads this[0], so the list must not be empty.
            /// </summary>
            public bool? TryCreateFromSingleElement(out VariableWithValue result)
            {
                result = null;
                if (Count > 1)
                {
                    return null;
                }

                var variableValueRequestHandler = this[0];
                if (!variableValueRequestHandler.Variable.ValueInstance.TryConvertValueToProcessValue(variableValueRequestHandler.Variable.AddressInfo, variableValueRequestHandler.Value, out var processValue))
                {
                    variableValueRequestHandler.ResultValue.ErrorCode = RemVariableValueErrorCode.TypeMismatch;
                    return false;
                }

                result = new VariableWithValue
                {
                    ChangeSource = variableValueRequestHandler.Sources,
                    Value = processValue,
                    Variable = variableValueRequestHandler.Variable,
                    Succeeded = true,
                    WriterHandles = new uint[] { variableValueRequestHandler.Variable.VariableHandle },
                };
                return true;
            }

            /// <summary>
            /// Returns the cached merge if there is one, otherwise tries the single-request
            /// shortcut, otherwise folds each request's GetCacheElementValue over the current
            /// value. A failed attempt stores null, so the next call tries again.
            /// </summary>
            public bool TryGetVariableWithValue(out VariableWithValue resultVariableWithValue)
            {
                if (variableWithValue != null)
                {
                    resultVariableWithValue = variableWithValue;
                    return true;
                }
                var singleElementResult = TryCreateFromSingleElement(out resultVariableWithValue);
                if (singleElementResult.HasValue)
                {
                    variableWithValue = resultVariableWithValue;
                    return singleElementResult.Value;
                }

                // The first request's value instance is the base that every request in the group
                // is folded into; without one, the whole group reports VariableNotFound.
                var firstVariable = this.FirstOrDefault()?.Variable.ValueInstance;
                if (firstVariable == null)
                {
                    foreach (var variableValueRequestHandler in this)
                    {
                        variableValueRequestHandler.ResultValue.ErrorCode = RemVariableValueErrorCode.VariableNotFound;
                    }

                    return false;
                }

                var writingVariableObjects = new List<uint>(Count);

                object setValue = null;
                IVariableObject variable = firstVariable;
                VariableAddressInfo addressInfo = null;
                if (firstVariable.IsArray)
                {
                    // With no channel, or no setting on it, element-wise writes are allowed.
                    bool writeArrayElements = firstVariable.VariableInstance.Channel?.WriteArrayElements ?? true;
                    var elementGroups = this.GroupBy(e => e.Variable.AddressInfo.ArrayIndex, ArrayIndexComparer.Default).ToArray();
                    // Exactly one index and element writes allowed: only that element is rebuilt,
                    // starting from its current value or the type's default. It is written through
                    // a transient variable with an element address. For example, two requests on
                    // index [3] become one element write instead of a rewrite of the whole array.
                    if (elementGroups.Length == 1 && writeArrayElements)
                    {
                        var elementGroup = elementGroups[0];
                        addressInfo = elementGroup.FirstOrDefault(x => x?.Variable?.AddressInfo != null)?.Variable.AddressInfo.CopyAsArrayElement();
                        var value = (firstVariable.Value as Array)?.GetValue(elementGroup.Key) ?? firstVariable.DataType.GetDefaultObject();
                        setValue = elementGroup.Where(request => request.Variable.AddressInfo != null).Aggregate(value, (current, request) =>
                        {
                            writingVariableObjects.Add(request.Variable.VariableHandle);
                            return request.Variable.AddressInfo.GetCacheElementValue(current, request.Value);
                        });
                        variable = new TransientVariableObject(firstVariable, addressInfo);
                    }
                    else
                    {
                        // Otherwise the whole array is rebuilt on a copy, so the current value
                        // stays unchanged until the write. With no current array, every request
                        // fails with WriteFailed.
                        var tempValue = (Array)(firstVariable.Value as Array)?.Clone();
                        if (tempValue == null)
                        {
                            foreach (var handler in this)
                            {
                                handler.SetErrorResult();
                            }

                            return false;
                        }
                        foreach (var elementGroup in elementGroups)
                        {
                            // A group without an index cannot be placed in the array, so its
                            // requests get WriteFailed and the merge is abandoned.
                            if (elementGroup.Key == null)
                            {
                                foreach (var variable2 in elementGroup)
                                {
                                    variable2.ResultValue.ErrorCode = RemVariableValueErrorCode.WriteFailed;
                                }

                                return false;
                            }

                            var value = elementGroup.Where(request => request.Variable.AddressInfo != null).Aggregate(tempValue.GetValue(elementGroup.Key), (current, request) =>
                            {
                                writingVariableObjects.Add(request.Variable.VariableHandle);
                                return request.Variable.AddressInfo.GetCacheElementValue(current, request.Value);
                            });
                            tempValue.SetValue(value, elementGroup.Key);
                        }
                        setValue = tempValue;
                    }
                }
                else
                {
                    // Non-array values: all requests fold in list order over the current value,
                    // each applying its own part through its address info.
                    setValue = this.Where(request => request.Variable.AddressInfo != null).Aggregate(firstVariable.Value, (current, request) =>
                    {
                        writingVariableObjects.Add(request.Variable.VariableHandle);
                        return request.Variable.AddressInfo.GetCacheElementValue(current, request.Value);
                    });
                }

                // addressInfo is set only on the single-element path. A failed conversion marks
                // every request TypeMismatch.
                if (!firstVariable.TryConvertValueToProcessValue(addressInfo, setValue, out var theNewValue))
                {
                    foreach (var variableValueRequestHandler in this)
                    {
                        variableValueRequestHandler.ResultValue.ErrorCode = RemVariableValueErrorCode.TypeMismatch;
                    }

                    return false;
                }

                // The change source comes from the first request only; WriterHandles lists every
                // request that contributed.
                variableWithValue = new VariableWithValue
                {
                    ChangeSource = this[0].Sources,
                    Value = theNewValue,
                    Variable = variable,
                    Succeeded = true,
                    WriterHandles = writingVariableObjects.ToArray(),
                };
                resultVariableWithValue = variableWithValue;
                return true;
            }
        }

        internal class VariableValueRequestHandler
        {
            public RemVariableErrorCode ResultValue { get; set; }

            public IVariableObject Variable { get; set; }

            internal RemChangeSources Sources { get; set; }

            internal object Value { get; set; }

            public void SetErrorResult()
            {
                this.ResultValue.ErrorCode = RemVariableValueErrorCode.WriteFailed;
            }

            public void UpdateResult(RemVariableValueErrorCode remVariableValueErrorCode)
            {
                ResultValue.ErrorCode = remVariableValueErrorCode;
            }
        }

        /// <summary>
        /// Releases, in one Dispose, all writer locks that LockAsync acquired together.
        /// </summary>
        private class WriterLock : IDisposable
        {
            private readonly IDisposable[] locks;
            public WriterLock(IDisposable[] locks)
            {
                this.locks = locks;
            }
            public void Dispose()
            {
                foreach (var item in locks)
                {
                    item.Dispose();
                }
            }
        }
    }
}
