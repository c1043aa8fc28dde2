/*
 * Collects variable value changes for one client and delivers them in batches to a callback the
 * client registers. Attaching a variable subscribes OnValueChanged on its value instance. Each
 * event turns the new value into per-handle changes and stores them, keeping one pending change
 * per handle. A throttled task then drains them to the callback. EnterCollectChangesAsync suspends
 * sending and ExitCollectChangesAsync resumes it. While a write operation is open, that resume is
 * held back until EndUpdateFromWritingAsync runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer.VariableObjects;

namespace RaldeRen.Runtime.VariableServer.ClientStub
{
   public class ClientChangeHandler
   {
      /// <summary>
      /// Pending changes keyed by variable handle; a newer change for the same handle replaces an
      /// older one until the next send.
      /// </summary>
      private readonly VariableValueChangeCollection changedValues;
      private readonly AttachedVariableHandleCollection attachedVariableHandles;

      #region Variables

      /// <summary>
      /// Set by GetWritingOperationHandler and cleared by EndUpdateFromWritingAsync; the two flags
      /// are volatile because event threads and callers read them.
      /// </summary>
      private volatile bool updateFromWriting;
      /// <summary>
      /// Records that ExitCollectChangesAsync skipped its resume during a write, so the end of the
      /// write must resume instead.
      /// </summary>
      private volatile bool updateToClientDeferred;
      private readonly ThrottledTaskHandler sendChangedValuesTask;
      private Action<RemVariableValueChange[]> registeredValuesChanged;

      #endregion Variables

      public Guid ClientId { get; }

      public ClientChangeHandler(Guid clientId)
      {
         ClientId = clientId;
         changedValues = new VariableValueChangeCollection();
         attachedVariableHandles = new AttachedVariableHandleCollection();
         // The throttled task runs FireRegisteredValuesChanged, which does the draining and
         // sending.
         sendChangedValuesTask = new ThrottledTaskHandler(FireRegisteredValuesChanged, 0, 10);
      }

      public Task EnterCollectChangesAsync()
      {
         sendChangedValuesTask.Suspend();
         return Task.CompletedTask;
      }

      public Task ExitCollectChangesAsync()
      {
         // During a write the resume is postponed, so changes caused by the client's own write
         // stay held until the write ends.
         if (updateFromWriting) { updateToClientDeferred = true; }
         else { sendChangedValuesTask.Resume(); }
         return Task.CompletedTask;
      }

      #region Changed values

      private Task FireRegisteredValuesChanged()
      {
         try
         {
            // The drain runs now, before Task.Run. A null filter removes every pending entry, so
            // changes that arrive later wait for the next send.
            var changes = changedValues.GetValuesAndClear(null).ToArray();
            return Task.Run(() =>
            {
               var action = registeredValuesChanged;
               // When no callback is registered, the changes already drained are dropped, not put
               // back.
               if (action == null || changes.Length == 0) { return; }
               RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.ClientValuesChange,
                                                                                                   $"Send {changes.Length} changed values to client id:{ClientId}");
               action(changes);
            });
         }
         catch (Exception exc)
         {
            // This catch only sees errors from draining or starting the task; an exception thrown
            // by the callback ends up in the returned task.
            RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceException(VariableServerTraceGroups.ClientValuesChange, exc.Message);
         }
         return Task.CompletedTask;
      }

      #endregion Changed values

      public Task SetChangedHandlerAsync(Action<RemVariableValueChange[]> action)
      {
         this.registeredValuesChanged = action;
         // Clearing keeps changes collected before this registration from going to the new
         // callback.
         changedValues.Clear();
         return Task.CompletedTask;
      }

      internal async void OnValueChanged(object sender, ValueChangedEventArgs valueChangedEventArgs)
      {
         // WriterHandles are passed only when this client wrote the value, so handles it wrote
         // itself are not echoed back to it; other clients get every handle.
         await UpdateOrHandleValueChangesAsync(((IVariableObject)sender).VariableHandle, valueChangedEventArgs.Source, valueChangedEventArgs.Value,
                                               valueChangedEventArgs.Quality, valueChangedEventArgs.TimeStamp,
                                               valueChangedEventArgs.WrittenBy == ClientId ? valueChangedEventArgs.WriterHandles : null);
         // Each event asks the throttled task to send, so several quick events can be merged into
         // one batch.
         sendChangedValuesTask.Run();
      }

      private Task UpdateOrHandleValueChangesAsync(uint variableHandle, RemChangeSources source, object value, ushort quality, DateTime timeStamp, uint[] writerHandles)
      {
         // A handle this client has not attached is ignored.
         if (!attachedVariableHandles.TryGetValue(variableHandle, out var clientVariableObjectCollection)) { return Task.CompletedTask; }

         var changes = clientVariableObjectCollection.SetAndGetVariableValueChanges(value, quality, timeStamp, source, writerHandles);
         changedValues.AddOrUpdateRange(changes);
         return Task.CompletedTask;
      }

      public Task EndUpdateFromWritingAsync()
      {
         // Setting Reading flag to false
         updateFromWriting = false;
         if (updateToClientDeferred)
         {
            // Remove deferring flag
            updateToClientDeferred = false;
            // Use timer to start loading new values
            sendChangedValuesTask.Resume();
            // Resume alone does not send, so Run is needed to push the changes gathered while the
            // write was open.
            sendChangedValuesTask.Run();
         }
         return Task.CompletedTask;
      }

      internal Task<WritingOperationHandler> GetWritingOperationHandler()
      {
         // The flag is set before the handler is returned, and disposing the handler ends the
         // write. The handler is meant for a using block.
         this.updateFromWriting = true;
         return Task.FromResult(new WritingOperationHandler(this));
      }

      internal class WritingOperationHandler : IDisposable
      {
         private readonly ClientChangeHandler parent;

         internal WritingOperationHandler(ClientChangeHandler parent)
         {
            this.parent = parent;
         }


         public void Dispose()
         {
            // Dispose cannot await, so failures of the async end are passed to the trace source
            // instead of being thrown.
            VoidTaskExtensions.HandleErrors(parent.EndUpdateFromWritingAsync(), RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource);
         }
      }

      public bool TryAttachVariable(IVariableObject variable, out bool mustBeActivated)
      {
         mustBeActivated = false;

         if (!attachedVariableHandles.Add(variable, out var isNewValueObject))
         {
            return false;
         }

         // Same value type has already been added for this client
         if (!isNewValueObject) { return true; }

         mustBeActivated = variable.VariableInstance.TryChangeActivation(variable.ValueInstance, instance =>
         {
            RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.ClientValuesChange,
                                                                                                $"Adding ValueChanged event handler for client '{ClientId}'");
            instance.ValueChanged += OnValueChanged;
         }) == true;

         return true;
      }

      public bool TryDetachVariable(IVariableObject variable, out bool mustBeDeactivated)
      {
         mustBeDeactivated = false;

         if (!attachedVariableHandles.Remove(variable, out var isOldValueObject))
         {
            return false;
         }
         // Same value type is still required by an other client
         if (isOldValueObject) { return true; }

         mustBeDeactivated = variable.VariableInstance.TryChangeActivation(variable.ValueInstance, instance =>
         {
            RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Info, VariableServerTraceGroups.ClientValuesChange,
                                                                                                $"Removing ValueChanged event handler for client '{ClientId}'");
            instance.ValueChanged -= OnValueChanged;
         }) == false;

         return true;
      }

      public uint[] GetAttachedHandles() => attachedVariableHandles.GetAllHandles();
   }

   /// <summary>
   /// One entry per value instance. It stores the last raw value and quality and maps each
   /// dependent handle to its last converted value, so a single change event can yield a change for
   /// the instance and for each dependent handle.
   /// </summary>
   internal class ClientVariableValueCollection : ConcurrentDictionary<uint, ClientVariableValueCollection.InternalVariableValue>
   {
      private ushort quality;
      private DateTime timestamp;
      private object value;
      private readonly object valueLock = new object();

      public ClientVariableValueCollection(IVariableObject variableInfo)
      {
         Handle = variableInfo.ValueInstance.VariableHandle;
         // If the attached handle is the instance's own, the instance itself is reported through
         // VariableInstanceIsActive. Otherwise it is added as a dependent handle.
         if (variableInfo.VariableHandle != variableInfo.ValueInstance.VariableHandle) { Add(variableInfo); }
         else { VariableInstanceIsActive = true; }
      }

      public void Add(IVariableObject variableInfo)
      {
         this.TryAdd(variableInfo.VariableHandle, new InternalVariableValue(variableInfo.AddressInfo));
      }


      public uint Handle { get; }

      public bool VariableInstanceIsActive { get; set; }

      /// <summary>
      /// This is a lazy iterator: the stored value is swapped only when the result is enumerated,
      /// which AddOrUpdateRange does at once.
      /// </summary>
      public IEnumerable<RemVariableValueChange> SetAndGetVariableValueChanges(object value, ushort quality,
                                                                               DateTime timestamp, RemChangeSources changeSource,
                                                                               uint[] writerHandles)
      {
         object lastValue;
         ushort lastQuality;

         // Reading the old value and storing the new one under a single lock means two concurrent
         // events each compare against a distinct prior state.
         lock (valueLock)
         {
            lastValue = this.value;
            lastQuality = this.quality;
            this.quality = quality;
            this.timestamp = timestamp;
            this.value = value;
         }

         // Create variable value to change response
         var qualityChange = lastQuality != quality;
         // A quality change forces instanceValueChange to true. Nothing is yielded only when both
         // the quality and the value are unchanged, such as 5 with quality 192 followed by 5 with
         // quality 192.
         bool instanceValueChange = qualityChange || !lastValue.ValuesAreEqual(value);
         if (!qualityChange && !instanceValueChange) { yield break; }

         if (VariableInstanceIsActive)
         {
            // With writerHandles null the change is always sent; otherwise it is skipped when the
            // writing client wrote this handle.
            if (writerHandles?.Contains(Handle) != true)
            {
               yield return new RemVariableValueChange
               {
                  ChangeSource = changeSource,
                  ErrorCode = RemVariableValueErrorCode.Succeeded,
                  Quality = quality,
                  Timestamp = timestamp,
                  Value = value,
                  VariableHandle = Handle
               };
            }
         }

         foreach (var keyValuePair in this)
         {
            // TryGetChangedValue stands first so it runs, and updates its stored value, even when
            // the quality changed. A quality change alone still emits with the converted value.
            if (keyValuePair.Value.TryGetChangedValue(value, out var convertedValue) || qualityChange)
            {
               if (writerHandles?.Contains(keyValuePair.Key) != true)
               {
                  yield return new RemVariableValueChange
                  {
                     ChangeSource = changeSource,
                     ErrorCode = RemVariableValueErrorCode.Succeeded,
                     Quality = quality,
                     Timestamp = timestamp,
                     Value = convertedValue,
                     VariableHandle = keyValuePair.Key
                  };
               }
            }
         }
      }

      internal class InternalVariableValue
      {
         private readonly VariableAddressInfo addressInfo;
         private object value;
         private readonly object valueLock = new object();

         internal InternalVariableValue(VariableAddressInfo variableInfoAddressInfo)
         {
            addressInfo = variableInfoAddressInfo;
         }


         public bool TryGetChangedValue(object valueFromChange, out object convertedValue)
         {
            // Convert the value
            convertedValue = addressInfo?.GetValue(valueFromChange) ?? valueFromChange;

            lock (valueLock)
            {
               // Only send when value has really changed
               if (value.ValuesAreEqual(convertedValue))
               {
                  return false;
               }

               // Save changed value
               value = convertedValue;
               return true;
            }
         }
      }
   }

   internal class VariableValueChangeCollection : ConcurrentDictionary<uint, RemVariableValueChange>
   {
      internal void AddOrUpdateRange(IEnumerable<RemVariableValueChange> variableValueChanges)
      {
         foreach (var valueChange in variableValueChanges)
         {
            // For an existing handle the stored change stays only if it is strictly newer. With
            // equal timestamps the incoming change wins.
            AddOrUpdate(valueChange.VariableHandle, valueChange, (hdl, vC) => vC.Timestamp > valueChange.Timestamp ? vC : valueChange);
         }
      }

      internal IEnumerable<RemVariableValueChange> GetValuesAndClear(Func<uint, bool> removeItemFilter)
      {
         // ConcurrentDictionary.Keys is a snapshot. TryRemove makes sure each change is yielded
         // once even if another drain runs at the same time, and keys added after the snapshot
         // stay for the next call.
         foreach (var variableHandleInfoKey in Keys)
         {
            // Try to remove and add value, if remove is ok. Ok means:
            // Filter returns true    and       item is in collection
            if ((removeItemFilter?.Invoke(variableHandleInfoKey) != false) && TryRemove(variableHandleInfoKey, out var varVal))
            {
               yield return varVal;
            }
         }
      }
   }
}
