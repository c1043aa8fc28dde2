/*
 * Caches one runtime variable's value, raw driver value, quality and timestamp, and tells
 * subscribers when they change. Driver data enters through OnDataFromDriver, which updates quality
 * and timestamp, applies unit conversion in RawDataChanged, and stores the result under the write
 * lock in SetChangedData. SetChangedData sets the dirty flags and per-element change flags.
 * FireChangeEventsAsync then raises ValueChanged on the thread pool and clears those flags. Adding
 * or removing ValueChanged handlers runs through TryChangeActivation, which compares MustBeActive
 * before and after to raise activation diagnostics. InitializeAsync must run first, since it sets
 * DataType, Quality and the initial value that the other members read.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RaldeRen.Diagnostics;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.RuntimeManagement.Diagnostics;

using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

using DataItemType = RaldeRen.Runtime.VariableServer.VariableObjects.DataItemType;
using RaldeRen.Runtime.MultidimensionalArrays;
using System.Globalization;
using RaldeRen.Runtime.Language;
using System.Text;

namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    /// <summary>
    /// Subclasses supply Name, PlcAddress, ObjectType and the IVariableObjectInstance that links
    /// this value to its channel, group and access settings. Value data is guarded by SyncRoot,
    /// while the subscriber list and forced activation are guarded by valueChangedLock.
    /// </summary>
    public abstract class VariableObject<TDef, TP> : IVariableValueObject, IVariableObject where TDef : VariableBase<TP>
                                                                          where TP : class
    {
        /// <summary>
        /// Cached default parsed from the definition; it stays null while parsing fails, so
        /// GetDefinitionDefaultValue retries the parse on every call until it succeeds.
        /// </summary>
        private object defaultValue;
        /// <summary>
        /// Not created until SetTracking or TrackingHandler reads it; SetChangedData checks
        /// IsValueCreated, so no tracking work is done before tracking is requested.
        /// </summary>
        private readonly Lazy<ITrackingHandler> trackingHandler;
        /// <summary>
        /// Set by SetChangedData, cleared only in FireChangeEventsAsync; together with
        /// qualityChanged it makes up IsDirty.
        /// </summary>
        private volatile bool valueDataChanged;
        /// <summary>
        /// Once set by UpdateValueInfos it stays true until FireChangeEventsAsync clears it, even
        /// if quality changes back in between.
        /// </summary>
        private volatile bool qualityChanged;
        /// <summary>
        /// Null means activation follows the subscribers; true or false overrides that in
        /// OnGetMustBeActive. Accessed only under valueChangedLock.
        /// </summary>
        private bool? forcedActivation;
        /// <summary>
        /// Set by ConnectToUnit; when present, InitializeAsync switches DataType to a floating type
        /// and values pass through unit conversion.
        /// </summary>
        private UnitClassObject unitInstance;
        /// <summary>
        /// One flag per array element, shaped by the lengths and offsets of ArrayDimensions;
        /// created on the first array write and cleared after events are fired.
        /// </summary>
        private MultidimensionalArray<bool> arrayChanges;
        private readonly object valueChangedLock = new object();
        /// <summary>
        /// Zero means the group's update rate has not been read yet; CheckIsOutdated fills it in on
        /// first use.
        /// </summary>
        private TimeSpan groupUpdateRate = TimeSpan.Zero;
        private RemDynamicValue maximum;
        private RemDynamicValue minimum;
        /// <summary>
        /// Refreshed by InitializeAsync and SetValue; CheckIsOutdated measures the age of the value
        /// from it.
        /// </summary>
        private DateTime timestampLastRead;
        /// <summary>
        /// Value in the cache data type, after unit conversion; read through GetValue so subclasses
        /// can override it.
        /// </summary>
        private object currentValue;
        /// <summary>
        /// Driver value before unit conversion, kept so OnProcessUnitChanged can recompute the
        /// cached value when the unit changes.
        /// </summary>
        private object rawValue;
        private string fullName;

        public abstract string Name { get; }
        public abstract string PlcAddress { get; }
        protected abstract IVariableObjectInstance GetVariableObjectInstance();
        /// <summary>
        /// Read lock for building event arguments, write lock around SetChangedData.
        /// </summary>
        public ReaderWriterLockSlim SyncRoot { get; } = new ReaderWriterLockSlim();
        public abstract DataItemType ObjectType { get; }

        internal VariableObject(TDef def)
        {
            Definition = def;

            // The factory reads VariableInstance.Channel and ArrayDimensions, so it must not run
            // until the subclass can supply its instance; Lazy defers it to first use.
            trackingHandler = new Lazy<ITrackingHandler>(() =>
            {
                if (!IsArray)
                {
                    return new VariableTrackingHandler(VariableInstance.Channel.Name, FullName);
                }

                return new ArrayTrackingHandler(VariableInstance.Channel.Name, FullName, ValueInstance.ArrayDimensions.ToArray());
            });
        }

        #region Initialize

        /// <summary>
        /// Sets the starting state: the given quality, Timestamp at DateTime.MinValue so no data
        /// has been received yet, the working DataType, the initial value and the attached
        /// parameter values.
        /// </summary>
        public virtual async Task InitializeAsync(Quality initialDataQuality, ILocalizationValuesService localizationValuesService, LocalizableText localizableParentText = null)
        {
            Quality = (DataQuality)initialDataQuality;
            Timestamp = DateTime.MinValue;
            timestampLastRead = FastDateTime.UtcNow;

            // ConnectToUnit must already have been called for this switch to apply. For example,
            // an Int16 variable with a unit becomes Double, while a Single variable stays Single.
            if (unitInstance != null)
            {
                DataType = OriginalDataType == TypeCode.Single ? TypeCode.Single : TypeCode.Double;
            }
            else
            {
                DataType = OriginalDataType;
            }

            // Status variables are skipped, so their currentValue keeps whatever it held before,
            // which is null on first initialization.
            if (!Definition.DataType.Equals(VariableDataType.Status))
            {
                // The local named type holds a value, not a type: the definition's default when
                // SetDefaultValueOnStartup is set, otherwise the default for DataType.
                var type = VariableInstance.SetDefaultValueOnStartup ? GetDefinitionDefaultValue() : DataType.GetDefaultObject();
                if (!IsArray)
                {
                    currentValue = type;
                }
                else
                {
                    // Every element of the new array starts with that same value, using the
                    // dimension lengths and lower-bound offsets.
                    var lengthAndOffsets = ArrayDimensions.GetLengthAndOffsets();
                    int[] lengths = lengthAndOffsets.Lengths;
                    int[] offsets = lengthAndOffsets.Offsets;
                    IMultidimensionalArray arr = DataType.GetInitializedArrayObject(type, lengths, offsets);
                    currentValue = arr?.Array;
                }
            }

            // rawValue starts equal to the initial value, so a unit change before any driver data
            // still has something to recompute from.
            this.rawValue = currentValue;

            if (localizableParentText != null)
            {
                // Uses the name of the one IObjectTextParameter as the key for the parent text,
                // falling back to "ParentObject"; SingleOrDefault throws if more than one such
                // parameter exists.
                var parentTextParameterName = Definition.AttachedParameters.SingleOrDefault(ap => ap is IObjectTextParameter)?.Name ?? "ParentObject";
                AttachedParameterValues = await Definition.AttachedParameters.ToRemParameterValuesAsync(localizationValuesService, (parentTextParameterName, localizableParentText)).ConfigureAwait(false);
            }
            else
            {
                AttachedParameterValues = await Definition.AttachedParameters.ToRemParameterValuesAsync(localizationValuesService).ConfigureAwait(false);
            }
        }

        #endregion

        #region Process Unit

        /// <summary>
        /// A null unit is ignored. Otherwise the unit is stored and its UnitChanged event is routed
        /// to OnProcessUnitChanged, which recomputes the cached value from rawValue.
        /// </summary>
        public void ConnectToUnit(UnitClassObject unitInstance)
        {
            if (unitInstance == null)
            {
                return;
            }

            this.unitInstance = unitInstance;
            this.unitInstance.UnitChanged += OnProcessUnitChanged;
        }

        #endregion

        #region standard methods

        public override string ToString()
        {
            if (String.IsNullOrEmpty(Name))
            {
                return "(Empty)";
            }

            return Name + " : " + DataType.ToString();
        }

        #endregion

        #region Events

        /// <summary>
        /// Both accessors change the subscriber list inside TryChangeActivation, so the first
        /// subscriber in Automatic mode can switch the variable to active and the last one can
        /// switch it off. Passing null as the value instance means the activation diagnostic is
        /// always raised.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                if (TryChangeActivation(null, _ =>
                {
                    lock (valueChangedLock)
                    {
                        valueChanged = (EventHandler<ValueChangedEventArgs>)Delegate.Combine(valueChanged, value);
                    }
                }) == true)
                {
                    // When adding a handler activates a readable variable on an extern channel,
                    // quality drops to Uncertain until fresh data arrives; Uncertain also makes
                    // CheckIsOutdated report true.
                    if (VariableInstance.Channel.Definition.IsExternChannel && VariableInstance.IsReadFromChannelAllowed)
                    {
                        Quality = DataQuality.Uncertain;
                    }
                }
            }
            remove
            {
                TryChangeActivation(null, _=>
                {
                    lock (valueChangedLock)
                    {
                        valueChanged = (EventHandler<ValueChangedEventArgs>)Delegate.Remove(valueChanged, value);
                    }
                });
            }
        }
        
        public bool IsDirty
        {
            get { return GetIsDirty(); }
        }

        protected virtual bool GetIsDirty()
        {
            return qualityChanged || valueDataChanged;
        }

        /// <summary>
        /// Returns true when newValue is null, without changing anything. Otherwise SetChangedData
        /// runs under the write lock, and any exception is logged and turned into false.
        /// </summary>
        protected bool DataChanged(VariableAddressInfo assignement, object newValue, DebugTrackInfo trackInfo)
        {
            try
            {
                if (newValue == null)
                {
                    return true;
                }

                SyncRoot.InvokeWithWriteLock(() =>
                {
                    SetChangedData(assignement, newValue, trackInfo);
                });

                return true;
            }
            catch (Exception ex)
            {
                ExceptionLog("DataAccess.NotifyNewValueExc", ex);
                return false;
            }
        }

        /// <summary>
        /// Three paths: a scalar replacement, a single element write into the existing array, or a
        /// whole-array replacement. Each path sets valueDataChanged and reports to the tracking
        /// handler when something changed.
        /// </summary>
        protected virtual void SetChangedData(VariableAddressInfo assignement, object newValue, DebugTrackInfo trackInfo)
        {
            object oldValue = Value;
            if (!IsArray)
            {
                // An equal value is skipped only while nothing is pending; once the object is
                // dirty, the value is stored and tracked anyway.
                if (!IsDirty && newValue.ValuesAreEqual(oldValue))
                {
                    return;
                }

                SetValue(newValue);
                if (trackingHandler.IsValueCreated)
                {
                    trackingHandler.Value.Tracky(assignement, trackInfo, oldValue, newValue);
                }
                valueDataChanged = true;
                return;
            }

            // Clears every element flag at the start of each call, so arrayChanges describes only
            // the latest write until events fire.
            InitializeElementChanged();
            // If the current value is not an array, for example null for a Status variable, the
            // new data is not stored.
            if (!(oldValue is Array arrOldValues))
            {
                return;
            }

            var arrNewValues = newValue as Array;
            // An element write is a scalar value aimed at an array element through the assignment;
            // the element is replaced in place inside the existing array.
            if (assignement != null && assignement.IsArrayElementType && arrNewValues == null)
            {
                var oldValueElement = arrOldValues.GetValue(assignement.ArrayIndex);

                if (oldValueElement != newValue)
                {
                    valueDataChanged = true;
                    arrayChanges.SetValue(true, assignement.ArrayIndex);
                    arrOldValues.SetValue(newValue, assignement.ArrayIndex);

                    if (trackingHandler.IsValueCreated)
                    {
                        trackingHandler.Value.Tracky(assignement, trackInfo, oldValueElement, newValue);
                    }
                }
            }
            else
            {
                // The conversion returns the new array and replaces arrayChanges with its own
                // flags; the value is stored only if at least one flag is true.
                var newArray = DataType.ConvertToOrgTypeArray(arrOldValues, arrNewValues, out arrayChanges);
                if (arrayChanges.Any(itm => itm))
                {
                    valueDataChanged = true;
                    SetValue(newArray);
                    if (trackingHandler.IsValueCreated)
                    {
                        trackingHandler.Value.Tracky(assignement, DebugTrackInfo.AsArray(trackInfo, arrayChanges.Array), arrOldValues, newArray);
                    }
                }
            }

            // After a quality change every element is marked changed, so subscribers treat the
            // whole array as new.
            if (qualityChanged)
            {
                arrayChanges.Initialize(true);
            }
        }

        /// <summary>
        /// Creates the flag array on first use with the same shape as the value, then sets every
        /// flag to false.
        /// </summary>
        private void InitializeElementChanged()
        {
            if (arrayChanges == null)
            {
                var lengthAndOffsets = ArrayDimensions.GetLengthAndOffsets();
                arrayChanges = new MultidimensionalArray<bool>(lengthAndOffsets.Lengths, lengthAndOffsets.Offsets);
            }

            arrayChanges.Initialize(false);
        }

        #endregion

        #region Default value / maximum / minimum

        public object DefaultValue => GetDefaultValue();

        /// <summary>
        /// Cached on first read. If read before InitializeAsync sets DataType, the value is
        /// converted with the default TypeCode and stays cached that way.
        /// </summary>
        public RemDynamicValue Maximum => maximum ?? (maximum = DataType.ToRemDataDynamicValue(Definition.MaximumValue));

        public RemDynamicValue Minimum => minimum ?? (minimum = DataType.ToRemDataDynamicValue(Definition.MinimumValue));

        protected virtual object GetDefinitionDefaultValue()
        {
            if (defaultValue == null && DataType.TryParseValue(Definition.DefaultValue, out var dValue))
            {
                defaultValue = dValue;
            }

            // Falls back to the type default without caching it, so a definition default that
            // cannot be parsed is tried again next time.
            return defaultValue ?? DataType.GetDefaultObject();
        }

        /// <summary>
        /// For arrays, builds a new array filled with the scalar default on each call, shaped like
        /// the value; for scalars it returns the scalar default.
        /// </summary>
        protected virtual object GetDefaultValue()
        {
            var objValue = GetDefinitionDefaultValue();
            if (IsArray)
            {
                var lengthAndOffsets = ArrayDimensions.GetLengthAndOffsets();
                int[] lengths = lengthAndOffsets.Lengths;
                int[] offsets = lengthAndOffsets.Offsets;
                IMultidimensionalArray arr = DataType.GetInitializedArrayObject(objValue, lengths, offsets);
                return arr?.Array;
            }

            return objValue;
        }

        #endregion

        #region change event 

        public event EventHandler<DiagnosticChangeEventArgs> DiagnosticChange;

        /// <summary>
        /// The diagnostic event uses the source as passed in. A zero source with a pending quality
        /// change is then reported to subscribers as Quality. The dirty flags are cleared in the
        /// finally block even when notification fails, and the method always returns true.
        /// </summary>
        public async Task<bool> FireChangeEventsAsync(Guid writtenBy, RemChangeSources source, uint[] writerHandles, DataItemType invocationSource = DataItemType.Default)
        {
            FireDiagnosticChangeEvent(source);

            try
            {
                if (qualityChanged && source == 0)
                {
                    source = RemChangeSources.Quality;
                }

                await OnFireValueChangedEventAsync(writtenBy, source, writerHandles, invocationSource).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Failures while notifying are only traced as a warning, so callers never see
                // them.
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableServerTraceGroups.FireChangeEvents, "Variable.FireChangeEvents : RefreshAttachedItems <{0}>", Name);
            }
            finally
            {
                valueDataChanged = false;
                qualityChanged = false;
            }

            if (IsArray)
            {
                // Clears the element flags so the next write starts from a clean set.
                arrayChanges?.Initialize(false);
            }

            return true;
        }

        /// <summary>
        /// Runs subscribers on the thread pool from a snapshot of the delegate. The arguments are
        /// built under the read lock so Value, Quality and Timestamp come from the same state.
        /// </summary>
        protected virtual Task OnFireValueChangedEventAsync(Guid writtenBy, RemChangeSources source, uint[] writerHandles, DataItemType invocationSource)
        {
            return Task.Run(() =>
            {
                var tempValueChanged = valueChanged;
                if (tempValueChanged != null)
                {
                    var valueChangeArgs = SyncRoot.InvokeWithReadLock(() => new ValueChangedEventArgs
                    {
                        WrittenBy = writtenBy,
                        Source = source,
                        Quality = (ushort)Quality,
                        TimeStamp = Timestamp,
                        Value = Value,
                        WriterHandles = writerHandles,
                    });
                    tempValueChanged.Invoke(this, valueChangeArgs);
                }
            });
        }

        /// <summary>
        /// True only for groups activated Always that also have read access; write-only variables
        /// are excluded.
        /// </summary>
        public bool AlwaysActive => VariableInstance.Group.ActivationMode == VariableGroupActivationMode.Always
                    && (VariableInstance.Access == AccessRight.Read || VariableInstance.Access == AccessRight.ReadWrite);

        public bool AutomaticActivation => VariableInstance.Group.ActivationMode == VariableGroupActivationMode.Automatic;

        public bool MustBeActive => OnGetMustBeActive();

        /// <summary>
        /// Runs the change, then compares MustBeActive before and after. Returns null when nothing
        /// flipped, otherwise the new state. For example, in Automatic mode with no forced value
        /// and an inactive control group, adding the first handler turns false into true and
        /// returns true.
        /// </summary>
        public bool? TryChangeActivation(IVariableValueObject valueInstance, Action<IVariableValueObject> activationChangeFunction)
        {
            var oldActive = MustBeActive;

            activationChangeFunction?.Invoke(valueInstance);

            var currentActive = MustBeActive;

            if (oldActive == currentActive)
            {
                return null;
            }

            // No diagnostic is raised when the caller passes this object itself as the value
            // instance.
            if (this != valueInstance)
            {
                FireDiagnosticChangeEvent(currentActive ? DiagnosticChangeCause.Activation : DiagnosticChangeCause.Deactivation);
            }

            return currentActive;
        }

        /// <summary>
        /// Uncertain quality always counts as outdated. Otherwise the value is outdated once it is
        /// older than the group update rate: with a 1000 ms rate and a last read 1.5 s ago, it
        /// returns true.
        /// </summary>
        public bool CheckIsOutdated(DateTime currentTime)
        {
            if (Quality.IsUncertain)
            {
                return true;
            }

            if (groupUpdateRate == TimeSpan.Zero)
            {
                // A group rate of zero leaves the field at zero, so the group is read again on
                // every call.
                groupUpdateRate = TimeSpan.FromMilliseconds(VariableInstance.Group.UpdateRate);
            }

            return currentTime - timestampLastRead > groupUpdateRate;
        }

        /// <summary>
        /// Because ?? binds more loosely than &amp;&amp;, a forced value wins outright; otherwise
        /// the variable is active in Automatic mode only when it has subscribers. An active control
        /// group makes it active either way.
        /// </summary>
        protected virtual bool OnGetMustBeActive()
        {
            bool forceActive;
            lock (valueChangedLock)
            {
                forceActive = forcedActivation ?? AutomaticActivation && valueChanged != null;
            }

            return forceActive || VariableInstance.ControlGroup?.IsActive == true;
        }

        public bool? ForcedActivation
        {
            get { lock (valueChangedLock) return forcedActivation; }
            set { lock (valueChangedLock) forcedActivation = value; }
        }

        /// <summary>
        /// Maps the change source to a diagnostic cause. Sources with no matching cause are traced
        /// as errors and raise no event.
        /// </summary>
        private void FireDiagnosticChangeEvent(RemChangeSources changeSource)
        {
            DiagnosticChangeCause diagnosticChange;
            switch (changeSource)
            {
                case RemChangeSources.Process:
                    diagnosticChange = DiagnosticChangeCause.Process;
                    break;
                case RemChangeSources.View:
                    diagnosticChange = DiagnosticChangeCause.Client;
                    break;
                case RemChangeSources.System:
                    diagnosticChange = DiagnosticChangeCause.System;
                    break;
                case RemChangeSources.ClientPlc:
                    diagnosticChange = DiagnosticChangeCause.Application;
                    break;
                case RemChangeSources.Application:
                    diagnosticChange = DiagnosticChangeCause.Application;
                    break;
                case RemChangeSources.SysWrite:
                    diagnosticChange = DiagnosticChangeCause.Application;
                    break;
                case RemChangeSources.Recipe:
                    diagnosticChange = DiagnosticChangeCause.Recipe;
                    break;
                case RemChangeSources.ChannelError:
                    diagnosticChange = DiagnosticChangeCause.Application;
                    break;
                case RemChangeSources.UnitConversion:
                    diagnosticChange = DiagnosticChangeCause.Unit;
                    break;
                case RemChangeSources.Quality:
                    diagnosticChange = DiagnosticChangeCause.Quality;
                    break;
                case RemChangeSources.Unknown:
                    diagnosticChange = DiagnosticChangeCause.Application;
                    break;
                case RemChangeSources.RaldeRenServer:
                    diagnosticChange = DiagnosticChangeCause.System;
                    break;
                default:
                    {
                        RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceError(VariableServerTraceGroups.ClientValuesChange, $@"RemChangeSources '{changeSource}' is not supported by DiagnosticChangeCause");
                        return;
                    }
            }

            FireDiagnosticChangeEvent(diagnosticChange);
        }

        /// <summary>
        /// Subscribers run on the thread pool; exceptions they throw are passed by HandleErrors to
        /// the variable server trace source instead of the caller.
        /// </summary>
        private void FireDiagnosticChangeEvent(DiagnosticChangeCause diagnosticChange)
        {
            if (DiagnosticChange == null)
            {
                return;
            }

            VoidTaskExtensions.HandleErrors(Task.Run(() =>
            {
                DiagnosticChange?.Invoke(this, new DiagnosticChangeEventArgs
                {
                    Cause = diagnosticChange
                });
            }), RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource);
        }

        /// <summary>
        /// When a trace text exists for the key, it is formatted with Name as its only argument and
        /// written together with the exception. The exception is always written to the trace source
        /// as well.
        /// </summary>
        private void ExceptionLog(string eventTextSource, Exception exception)
        {
            if (VariableServer.TraceTexts.ContainsKey(eventTextSource))
            {
                try
                {
                    // TraceTexts values contain format strings, so only the given parameters are formatted
                    // and the result is written with DebugTrace.Write.
                    string format = VariableServer.TraceTexts[eventTextSource];
                    var builder = new StringBuilder();
                    builder.AppendFormat(CultureInfo.InvariantCulture, format, Name);
                    builder.Append("\r\n");
                    builder.Append(exception);
                    DebugTrace.Write(DebugTraceLevel.Error, RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.ModuleName, builder.ToString());
                }
                catch (Exception)
                {
                    // Ignore possible exceptions due to invalid format
                }
            }
            RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.Write(exception);
        }

        #endregion

        #region Process value
        /// <summary>
        /// Treats a write to the cache as fresh, Good data stamped with the local time, then stores
        /// it like driver data but tracked as a write from the given source; returns true whatever
        /// DataChanged reports.
        /// </summary>
        public virtual bool SetValueToCache(object objValue, VariableAddressInfo assignement, RemChangeSources changeSource)
        {
            var hasLogging = Definition.Logging;

            return SyncRoot.InvokeWithUpgradeableLock(theLock =>
            {
                UpdateValueInfos(FastDateTime.Now, DataQuality.Good);
                DataChanged(assignement, objValue, DebugTrackInfo.FromWrite(changeSource));
                return true;
            });
        }

        /// <summary>
        /// Converts the cached value back to process units. For arrays, each element is
        /// reverse-calculated and converted with DataType into a new array created for
        /// OriginalDataType; without a unit the cached value is returned as is.
        /// </summary>
        public object ProcessValue
        {
            get
            {
                if (ProcessUnit != null)
                {
                    if (IsArray)
                    {
                        var arr = Value as Array;
                        var arrCalculated = ProcessValueTypeHelper.GetDefaultArrayObject(OriginalDataType, ArrayDimensions.ToArray());

                        arrCalculated.ForLoop(indices =>
                        {
                            var newCalcValue = ReverseCalculateValue(arr.GetValue(indices));
                            newCalcValue = DataType.ChangeToDataType(newCalcValue, CultureInfo.InvariantCulture);
                            arrCalculated.SetValue(newCalcValue, indices);
                        });

                        return arrCalculated.Array;
                    }

                    return ReverseCalculateValue(Value);
                }

                return Value;
            }
        }
        /// <param name="objValue">OPC Data Type</param>
        public object CalculateCacheValue(object objValue)
        {
            if (ProcessUnit == null)
            {
                return objValue;
            }

            return ProcessValueTypeHelper.CalculateValue(ProcessUnit, DataType, objValue);
        }

        /// <param name="objValue">Cache Data Type</param>
        public object ReverseCalculateValue(object objValue)
        {
            if (ProcessUnit == null)
            {
                return objValue;
            }

            return ProcessValueTypeHelper.ReverseCalculateValue(ProcessUnit, OriginalDataType, objValue);
        }
        #endregion

        #region property changed event

        /// <summary>
        /// qualityChanged is only ever raised here, never lowered, so a change stays pending until
        /// events fire. On a quality change to bad with UseDefaultValueOnError set, the value is
        /// replaced by the default directly, without the equality check in SetChangedData.
        /// </summary>
        protected void UpdateValueInfos(DateTime dtTime, DataQuality qualityValue)
        {
            Timestamp = dtTime;

            if (!qualityChanged)
            {
                qualityChanged = !Equals(Quality, qualityValue);
            }

            Quality = qualityValue;
            
            if (qualityChanged && Quality.IsBad)
            {
                if (VariableInstance.UseDefaultValueOnError)
                {
                    SetValue(DefaultValue);
                }
            }
        }

        /// <summary>
        /// Quality and timestamp are updated even when the value is then dropped. With
        /// IgnoreBadQualityValue, bad data keeps the previous value unless the quality is a
        /// configuration error.
        /// </summary>
        public void OnDataFromDriver(object objData, OPCQuality quality, DateTime dtTime)
        {
            UpdateValueInfos(dtTime, new DataQuality(quality.Value));

            if (VariableInstance.Channel.IgnoreBadQualityValue && Quality.IsBad && quality.Data != DataQualities.ConfigError)
            {
                return;
            }

            if (objData == null)
            {
                return;
            }

            RawDataChanged(objData, DebugTrackInfo.ProcessChange);
        }

        /// <summary>
        /// Stores the raw value first, then converts it when a unit is active. Array elements are
        /// each converted and collected as double, for example a raw array of two shorts becomes a
        /// double[2] of converted values. A non-array input for an array variable is dropped after
        /// rawValue has been updated.
        /// </summary>
        private void RawDataChanged(object objData, DebugTrackInfo trackInfo)
        {
            rawValue = objData;
            object valToDataType = objData;

            if (ProcessUnit != null)
            {
                if (IsArray)
                {
                    var arrVal = objData as Array;
                    if (arrVal == null)
                    {
                        return;
                    }

                    var valArr = new double[arrVal.Length];
                    for (int i = 0; i < arrVal.Length; i++)
                    {
                        var valCalculated = arrVal.GetValue(i);
                        valCalculated = CalculateCacheValue(valCalculated);
                        valArr[i] = Convert.ToDouble(valCalculated);
                    }

                    valToDataType = valArr;
                }
                else
                {
                    valToDataType = CalculateCacheValue(objData);
                }
            }

            DataChanged(null, valToDataType, trackInfo);
        }

        /// <summary>
        /// Also refreshes timestampLastRead, which restarts the CheckIsOutdated window.
        /// </summary>
        protected void SetValue(object newValue)
        {
            timestampLastRead = FastDateTime.UtcNow;
            currentValue = newValue;
        }

        public object Value => GetValue();
        protected virtual object GetValue() => currentValue;

        public DateTime Timestamp { get; protected set; }

        public string CurrentProcessUnitText => ProcessUnit?.UnitText;

        public DataQuality Quality { get; protected set; }

        /// <summary>
        /// Recomputes the cached value from the last raw value with the new unit, and fires
        /// UnitConversion events only if that left something dirty.
        /// </summary>
        protected virtual void OnProcessUnitChanged(object sender, UnitChangedEventArgs eventArgs)
        {
            RawDataChanged(rawValue, DebugTrackInfo.UnitChange);

            if (IsDirty)
            {
                VoidTaskExtensions.HandleErrors(FireChangeEventsAsync(Guid.Empty, RemChangeSources.UnitConversion, null), RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource);
            }
        }

        /// <summary>
        /// A null assignment returns the whole value; otherwise the assignment extracts its part,
        /// such as one element.
        /// </summary>
        public object GetDiscreteValue(VariableAddressInfo assignement)
        {
            if (assignement == null)
            {
                return Value;
            }

            return assignement.GetValue(Value);
        }
        #endregion

        #region Full Name

        /// <summary>
        /// Built as channel name, dot, GetFullName() and cached once non-empty; later changes to
        /// the name are not picked up.
        /// </summary>
        public string FullName
        {
            get
            {
                if (String.IsNullOrEmpty(fullName))
                {
                    fullName = VariableInstance.Channel.Name + "." + GetFullName();
                }

                return fullName;
            }
        }

        protected virtual string GetFullName()
        {
            return Name;
        }
        #endregion

        #region Array Field Offset/Size
        /// <summary>
        /// Only dimensions with positive length are used; returns null for non-arrays or when none
        /// remain. For lengths [3,0,4] with offsets [0,0,1], offsets give [0,1] and sizes give
        /// [3,4].
        /// </summary>
        private T[] GetFromValidArrayDimensions<T>(Func<ArrayDimension, T> getFunc)
        {
            if (ArrayDimensions == null)
            {
                return null;
            }

            var offsets = ArrayDimensions.Where(dim => dim.Length > 0).Select(getFunc).ToArray();
            if (offsets.Length == 0)
            {
                return null;
            }

            return offsets;
        }

        public int[] GetFieldOffset()
        {
            return GetFromValidArrayDimensions(dim => dim.Offset);
        }

        public int[] GetFieldSize()
        {
            return GetFromValidArrayDimensions(dim => dim.Length);
        }
        #endregion

        #region IVariableValue

        /// <summary>
        /// A variable also shows as active when its group is Always, even if MustBeActive is false.
        /// </summary>
        public virtual DiagnosticReadableValue GetDiagnosticReadableValue()
        {
            return new DiagnosticReadableValue
            {
                Value = Value,
                Active = MustBeActive || VariableInstance.Group.ActivationMode == VariableGroupActivationMode.Always,
                CurrentProcessUnit = ProcessUnit?.UnitText,
                QualityInfo = Quality?.ToString(),
                Timestamp = Timestamp,
                VariableName = FullName
            };
        }

        public bool TryConvertValueToProcessValue(VariableAddressInfo addressInfo, object value, out object convertedValue)
        {
            var result = OnConvertValueToWrite(addressInfo, value);

            convertedValue = result.Item1;
            return result.Item2;
        }

        /// <summary>
        /// Converts a client value toward the driver. A null value fails. When array-ness differs,
        /// only the address info can convert it, and without address info the result is null and
        /// false. Otherwise the address conversion is tried first, then a conversion of the whole
        /// value, then unit reversal unless the variable works internally. Only
        /// InvalidCastException is caught.
        /// </summary>
        protected virtual (object processValue, bool converted) OnConvertValueToWrite(VariableAddressInfo addressInfo, object value)
        {
            if (value == null)
            {
                return (null, false);
            }

            Type valueType = value.GetType();
            if (IsArray != valueType.IsArray)
            {
                value = addressInfo?.GetCacheElementValue(Value, value);
                return (value, value != null);
            }

            try
            {
                object convValue = addressInfo?.GetCacheElementValue(Value, value);
                if (convValue == null)
                {
                    convValue = IsArray ? DataType.ConvertToOrgTypeArray(Value as Array, value as Array, out MultidimensionalArray<bool> arrayChanges) : DataType.ChangeToDataType(value, CultureInfo.InvariantCulture);
                }
                value = convValue;

                if (!VariableInstance.WorksInternal)
                {
                    value = ReverseCalculateValue(value);
                }

                return (value, true);
            }
            catch (InvalidCastException)
            {
            }

            return (null, false);
        }
        public int ItemCount => GetItemCount();

        /// <summary>
        /// Multiplies the positive dimension lengths: dimensions of 3 and 4 give 12. A
        /// SinglePowerTag array counts as one item.
        /// </summary>
        protected virtual int GetItemCount()
        {
            if (IsArray && !SinglePowerTag)
            {
                // The dimension lengths are multiplied. For dimensions of 3 and 4 the
                // count is 12.
                return ArrayDimensions.Where(ad => ad.Length > 0).Aggregate(1, (count, ad) => ad.Length * count);
            }

            return 1;
        }

        public virtual bool IsArray => Definition.IsArray;

        public TypeCode DataType { get; private set; }

        public int StringLength => Definition.StringLength;
        public Unit ProcessUnit => unitInstance?.CurrentUnit;
        public bool IsSpecial { get; set; }
        public uint VariableHandle { get; set; }

        /// <summary>
        /// Returns current value of this instance
        /// </summary>
        public RemVariableValue GetInitialValue()
        {
            return new RemVariableValue
            {
                ErrorCode = RemVariableValueErrorCode.Succeeded,
                Quality = (ushort)(Quality ?? DataQuality.Uncertain),
                Timestamp = Timestamp,
                VariableHandle = VariableHandle,
                Value = Value,
            };
        }

        public int ServerHandle { get; set; }

        public virtual string LocalizableName => Definition.LocalizableName;
        public virtual string NameTextId => Definition.NameTextId;

        public RemParameterValue[] AttachedParameterValues { get; protected set; }

        #endregion

        #region init item

        /// <summary>
        /// A null item is traced as an error and returned, so callers must handle null.
        /// </summary>
        public IInitItem CreateInitItem()
        {
            var item = OnCreateInitItem(null);
            if (item == null)
            {
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceError(VariableServerTraceGroups.InitDriver, @"Cannot create driver item. Variable '" + FullName + @"' is skipped!");
            }
            else
            {
                RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>.TraceSource.TraceVerbose(VariableServerTraceGroups.InitDriver, item.ToString());
            }
            return item;
        }

        protected virtual IInitItem OnCreateInitItem(IEnumerable<IInitItem> members)
        {
            return DriverClient.InitItem.Create(this, members);
        }

        #endregion

        #region IGroupMember

        public bool SetControlGroup(VariableGroupActivation variableGroupActivation)
        {
            ControlGroup = variableGroupActivation;
            return true;
        }
        public VariableGroupActivation ControlGroup { get; private set; }

        /// <summary>
        /// Reading from the channel needs a non-internal variable with read access whose control
        /// group is not disabled; a missing control group counts as not disabled.
        /// </summary>
        public bool IsReadFromChannelAllowed
        {
            get
            {
                if (!VariableInstance.WorksInternal)
                {
                    if (VariableInstance.Access == AccessRight.Read || VariableInstance.Access == AccessRight.ReadWrite)
                    {
                        return ControlGroup?.Disabled != true;
                    }
                }

                return false;
            }
        }

        public bool HasWriteAccess => VariableInstance.Access == AccessRight.Write
                                        || VariableInstance.Access == AccessRight.ReadWrite
                                        || VariableInstance.Access == AccessRight.WriteAfterRead;
        #endregion

        /// <summary>
        /// Returns null when there is no current unit or the unit has no parent class.
        /// </summary>
        public RemUnitClass GetProcessUnitClass()
        {
            return ProcessUnit?.Parent != null ? ProcessUnit.Parent.ToRemUnitClass() : null;
        }

        protected virtual void OnAddressChanged(string address)
        {
        }

        /// <summary>
        /// Creates the tracking handler if needed, which from then on makes SetChangedData report
        /// changes; AddressInfo is null in this class.
        /// </summary>
        public void SetTracking(VariableValueTrackingFilters trackFilter)
        {
            trackingHandler.Value.AddTrackType(trackFilter, AddressInfo);
        }

        #region IVariableObject

        public IVariableValueObject ValueInstance => this;

        public IVariableObjectInstance VariableInstance => GetVariableObjectInstance();

        public VariableAddressInfo AddressInfo => null;

        public TDef Definition { get; }
        public ITrackingHandler TrackingHandler => trackingHandler.Value;
        public int StringLen => Definition.StringLength;

        /// <summary>
        /// Null for non-array definitions; the array code paths depend on this being set whenever
        /// IsArray is true.
        /// </summary>
        public virtual IList<ArrayDimension> ArrayDimensions => Definition.IsArray ? Definition.ArrayDimensions : null;

        public TypeCode OriginalDataType => Definition.DataType.ToTypeCode();

        public string Comment => Definition.Comment;

        public string DisplayUnitName => Definition.UnitClassDisplayName;

        public string Struct => Definition.VariableStructureName;

        internal string ExternalDataTypeName => Definition.ExternalDataTypeName;

        public bool SinglePowerTag => Definition.SinglePowerTag;

        public bool IsClientInternal => Definition.ClientIntern;

        /// <summary>
        /// The base class reports -1 and no byte offset; subclasses override these.
        /// </summary>
        public virtual int Offset => -1;

        public virtual int BitNumber => -1;

        public virtual bool HasByteOffset => false;

        #endregion

        /// <summary>
        /// Backing delegate for ValueChanged; changed only under valueChangedLock, and read as a
        /// snapshot when events fire.
        /// </summary>
        private event EventHandler<ValueChangedEventArgs> valueChanged;
    }
}
