/*
 * Tracks one trend variable and turns its latest value into recordable samples. ConnectAsync
 * subscribes to the variable through the connection manager and connects the optional hysteresis.
 * OnValueChangedAsync stores each change for that handle under sampleLock, and GetRecordSample
 * later converts the stored value via CookData and AdjustTrendState and remembers the result as
 * lastSample. CookData compares the new value with lastSample to choose the sample state, applying
 * the optional filter and hysteresis built from the trend's DataFilters. startedRecording and
 * archiveCleared are one-shot flags that the next sample consumes.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.TrendServer
{
    internal class TrendObject : IValueChangeCallback
    {
        private readonly ILanguageServer languageServer;
        private readonly TrendDataHysteresisObject dataHysteresis;
        private readonly TrendDataFilterObject dataFilter;

        /// <summary>
        /// Set by StartRecording, ConnectAsync and Reset from outside the sampling path, and
        /// cleared by AdjustTrendState.
        /// </summary>
        private volatile bool startedRecording;
        private volatile bool archiveCleared;
        /// <summary>
        /// Guards currentValueChange and lastSample between the value-change callback and sampling.
        /// </summary>
        private readonly object sampleLock = new object();

        private IVariableConnectionManager variableConnectionManager;
        private RemVariableValueChange currentValueChange;

        private RemSample lastSample;
        /// <summary>
        /// Zero means no connection was made, and DisconnectAsync releases nothing in that case.
        /// </summary>
        private long trendVariableHandle;

        public Trend Definition { get; }

        public ArchiveObject Archive { get; }
        public string Name => this.Definition.Name;
        internal uint Id { get; set; }

        public TrendObject(Trend trend, ArchiveObject parent, ILanguageServer languageServer)
        {
            Definition = trend;
            Archive = parent;
            this.languageServer = languageServer;

            // Each helper is null when its configuration is absent; the later ?. and null checks
            // then skip it.
            this.dataHysteresis = trend.DataFilters.TryGetConfig<TrendHysteresisConfiguration>(out var hysteresisDefinition)
                ? new TrendDataHysteresisObject(hysteresisDefinition)
                : null;

            this.dataFilter = trend.DataFilters.TryGetConfig<TrendValueFilterConfiguration>(out var dataFilterDefinition)
                ? new TrendDataFilterObject(dataFilterDefinition)
                : null;
        }

        /// <summary>
        /// Compares the raw IEEE 754 bit patterns. When the sign bits differ, only numerically
        /// equal values (such as +0.0 and -0.0) match. Otherwise the values match when at most
        /// units representable doubles lie between them; for example, 1.0 and the next larger
        /// double differ by 1.
        /// </summary>
        public static bool HasMinimalDifference(double value1, double value2, int units)
        {
            var longValue1 = BitConverter.DoubleToInt64Bits(value1);
            var longValue2 = BitConverter.DoubleToInt64Bits(value2);
            if ((longValue1 >> 63) != (longValue2 >> 63))
            {
                if (value1 == value2)
                {
                    return true;
                }

                return false;
            }
            if (Math.Abs(longValue1 - longValue2) <= units)
            {
                return true;
            }
            return false;
        }

        public void EnterSaveState()
        {
        }

        /// <summary>
        /// Takes effect on the next sample, through CookData and AdjustTrendState.
        /// </summary>
        public void StartRecording()
        {
            startedRecording = true;
        }

        private RemSampleStates AdjustTrendState(RemSampleStates state)
        {
            // Overwrite archives never get FirstValueInNewFile. Other archives keep the flag as set,
            // unless the recording-start path below clears it.
            if (Archive.SampleMode == SampleMode.Overwrite)
            {
                state &= ~RemSampleStates.FirstValueInNewFile;
            }

            if (startedRecording)
            {
                startedRecording = false;
                state &= ~RemSampleStates.FirstValueInNewFile;
                state |= RemSampleStates.StartedRecording;
            }

            if (archiveCleared)
            {
                archiveCleared = false;
                state |= RemSampleStates.ArchiveCleared;
            }

            return state;
        }

        internal async Task ConnectAsync(IVariableConnectionManager variableConnectionManager)
        {
            this.variableConnectionManager = variableConnectionManager;
            // Connecting counts as a recording start for the first sample.
            startedRecording = true;

            if (!string.IsNullOrEmpty(Definition.TrendVariableFullName))
            {
                uint variableHandle = await this.variableConnectionManager.AddConnectionAsync(Definition.TrendVariableFullName, this).ConfigureAwait(false);
                trendVariableHandle = variableHandle;
                // A zero handle means the variable name was not resolved. The bad-quality
                // placeholder lets GetRecordSample still produce samples; the null value converts
                // to 0.
                if (trendVariableHandle == 0)
                {
                    currentValueChange = new RemVariableValueChange { Quality = (ushort)DataQuality.Bad, Value = null, Timestamp = FastDateTime.Now };
                    TrendServer.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Unknown trend variable '" + Definition.TrendVariableFullName + "'. (Archive: " + Archive.Name + ", Trend: " + Name + ")");
                }
            }

            if (dataHysteresis != null)
            {
                await dataHysteresis.ConnectAsync(variableConnectionManager).ConfigureAwait(false);
            }
        }

        internal async Task DisconnectAsync()
        {
            if (trendVariableHandle != 0)
            {
                await variableConnectionManager.ReleaseConnectionAsync((uint)trendVariableHandle, this).ConfigureAwait(false);
            }

            if (dataHysteresis != null)
            {
                await dataHysteresis.DisconnectAsync(variableConnectionManager).ConfigureAwait(false);
            }
        }

        internal StorableTrendSample GetRecordSample(DateTime timestamp)
        {
            // Returns null until a value change or the placeholder exists.
            if (currentValueChange is null) { return null; }

            object value;
            ushort quality;

            // Copies under the lock and converts outside it.
            lock (sampleLock)
            {
                value = currentValueChange.Value;
                quality = currentValueChange.Quality;
            }

            var result = CookData(System.Convert.ToDouble(value), (DataQuality)quality, timestamp);

            // CookData runs before the flags are consumed here, so it still sees startedRecording
            // and archiveCleared set.
            result.State = AdjustTrendState(result.State);
            lock (sampleLock)
            {
                lastSample = result;
            }

            var localizedTrendText = languageServer?.GetLocalizedSystemFormat(Definition.LocalizableName);
            return new StorableTrendSample(result, this) { LocalizedTrendText = localizedTrendText };
        }

        public Task OnValueChangedAsync(RemVariableValueChange variableValueChange, object previousValue)
        {
            // Changes for any other handle are ignored.
            if (variableValueChange.VariableHandle == trendVariableHandle)
            {
                lock (sampleLock)
                {
                    currentValueChange = variableValueChange;
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The next sample skips the comparison with the previous one and carries ArchiveCleared.
        /// </summary>
        internal void Reset()
        {
            archiveCleared = true;
            lastSample = null;
        }

        public RemSample CookData(double newValue, DataQuality quality, DateTime timestamp)
        {
            var result = new RemSample
            {
                Timestamp = timestamp,
                DataQuality = (ushort)quality
            };

            RemSample lastSample;

            lock (sampleLock)
            {
                lastSample = this.lastSample;
            }

            // With no previous sample, qualityChanged is true, because null never equals a quality
            // value.
            var qualityChanged = lastSample?.DataQuality != (ushort)quality;
            if (quality.IsBad)
            {
                // The state is BadQuality alone when quality changed since the last sample, and
                // BadQuality plus FirstValueInNewFile when it did not.
                result.State = qualityChanged ? RemSampleStates.BadQuality : (RemSampleStates.BadQuality | RemSampleStates.FirstValueInNewFile);
                result.Value = newValue;
                return result;
            }

            // The filter applies only to good-quality values; the hysteresis below compares the
            // unfiltered newValue with the last stored value.
            var actualValue = dataFilter?.Filter(newValue) ?? newValue;

            var recordedValue = lastSample?.Value;
            // Comparison with history happens only when a previous sample exists and neither
            // one-shot flag is pending.
            if (lastSample != null && !startedRecording && !archiveCleared)
            {
                // Within the hysteresis band, the last value is repeated with SameYNewX instead of
                // the new value.
                if (dataHysteresis != null && !dataHysteresis.HasChangedEnough(newValue, System.Convert.ToDouble(lastSample.Value)))
                {
                    result.Value = lastSample.Value;
                    result.State |= RemSampleStates.SameYNewX;
                    return result;
                }

                if (!recordedValue.ValuesAreEqual(actualValue))
                {
                    result.Value = actualValue;
                    result.State = RemSampleStates.Standard;
                    return result;
                }
            }

            // Reached for the first sample, after a start or clear, or when the value is
            // unchanged.
            result.Value = actualValue;
            result.State = qualityChanged ? RemSampleStates.Standard : (RemSampleStates.FirstValueInNewFile | RemSampleStates.Standard);
            return result;
        }
    }
}
