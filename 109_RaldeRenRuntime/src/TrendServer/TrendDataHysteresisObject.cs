/*
 * Decides whether a new trend value differs enough from the last one to count as a change, under
 * one of three hysteresis modes. The threshold and the range minimum and maximum come from
 * configuration text; each is either a constant number or a variable whose changes come back
 * through OnValueChangedAsync. ConnectAsync must run before those parts take effect; until a part
 * has a value, the checks that need it are skipped and every change counts. DisconnectAsync
 * releases the variable connections.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.TrendServer
{
    internal class TrendDataHysteresisObject: IValueChangeCallback
    {
        private readonly TrendHysteresisConfiguration configuration;

        /// <summary>
        /// Each tuple holds the current number and the variable connection handle; a handle of zero
        /// means no variable is connected.
        /// </summary>
        private (double? Value, long Handle) hysteresis;
        private (double? Value, long Handle) minimum;
        private (double? Value, long Handle) maximum;

        public TrendDataHysteresisObject(TrendHysteresisConfiguration configuration)
        {
            this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        /// <summary>
        /// Returns false only when the difference falls below the mode's threshold; an unknown
        /// mode, a missing part or a threshold outside 0 to 1000 in the promille modes returns
        /// true.
        /// </summary>
        public bool HasChangedEnough(double dftNewValue, double dftLastValue)
        {
            switch (this.configuration.Mode)
            {
                case TrendHysteresisMode.Absolute:
                    // for constant mode: a = mittel + hysteresis
                    {
                        // Constant mode applies the threshold only when the hysteresis value
                        // exists. Otherwise every change counts.
                        if (this.hysteresis.Value.HasValue && Math.Abs(dftNewValue - dftLastValue) < Math.Abs(this.hysteresis.Value.Value))
                        {
                            return false;
                        }
                    }
                    break;

                case TrendHysteresisMode.PromilleOfRange:
                    // for plain mode: a = mittel + (max - min) * hysteresis / 1000
                    {
                        // A null hysteresis makes the range comparison false, so the check is
                        // skipped. Example: minimum 0, maximum 200, hysteresis 5 gives a threshold
                        // of 1.0; a difference of 0.8 returns false.
                        if (this.maximum.Value.HasValue && this.minimum.Value.HasValue &&
                            (this.hysteresis.Value >= 0 && this.hysteresis.Value <= 1000))
                        {
                            var dftHy = Math.Abs(this.maximum.Value.Value - this.minimum.Value.Value) * this.hysteresis.Value.Value / 1000.0;
                            if (Math.Abs(dftNewValue - dftLastValue) < dftHy)
                            {
                                return false;
                            }
                        }
                    }
                    break;

                case TrendHysteresisMode.PromilleOfLastValue:
                    // for percent mode: a = mittel + mittel * hysteresis / 1000
                    {
                        if (this.hysteresis.Value >= 0 && this.hysteresis.Value <= 1000)
                        {
                            // The threshold scales with the new value, not the last one: new 200,
                            // last 199, hysteresis 10 gives a threshold of 2.0, so the difference
                            // of 1 returns false.
                            var hy = Math.Abs(dftNewValue) * this.hysteresis.Value.Value / 1000.0;
                            if (Math.Abs(dftNewValue - dftLastValue) < hy)
                            {
                                return false;
                            }
                        }
                    }
                    break;

                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Resolves the threshold, minimum and maximum in turn; a variable-backed part stays
        /// without a value until its first change notification.
        /// </summary>
        public async Task ConnectAsync(IVariableConnectionManager variableConnectionManager)
        {
            this.hysteresis = await this.AttachDynamicValueAsync(this.configuration?.Value, variableConnectionManager).ConfigureAwait(false);
            this.minimum = await this.AttachDynamicValueAsync(this.configuration?.Minimum, variableConnectionManager).ConfigureAwait(false);
            this.maximum = await this.AttachDynamicValueAsync(this.configuration?.Maximum, variableConnectionManager).ConfigureAwait(false);
        }

        /// <summary>
        /// Only parts with a nonzero handle were connected, so only those are released.
        /// </summary>
        public async Task DisconnectAsync(IVariableConnectionManager variableConnectionManager)
        {
            if (hysteresis.Handle != default)
            {
                await variableConnectionManager.ReleaseConnectionAsync((uint)hysteresis.Handle, this).ConfigureAwait(false);
            }

            if (maximum.Handle != default)
            {
                await variableConnectionManager.ReleaseConnectionAsync((uint)maximum.Handle, this).ConfigureAwait(false);
            }

            if (minimum.Handle != default)
            {
                await variableConnectionManager.ReleaseConnectionAsync((uint)minimum.Handle, this).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Numbers in the configuration are stored invariantly, as ToRemHysteresis reads them; any
        /// other text goes through DynamicValue's own string conversion.
        /// </summary>
        private Task<(double? Value, long Handle)> AttachDynamicValueAsync(string text, IVariableConnectionManager variableConnectionManager)
        {
            return this.AttachDynamicValueAsync(TrendServerExtensions.TryParseConfigurationNumber(text, out var value) ? new DynamicValue { Value = value } : (DynamicValue)text, variableConnectionManager);
        }

        /// <summary>
        /// A variable gets a connection with this object as callback; a zero handle means the
        /// variable was unknown and is only traced. A constant sets the value directly; otherwise
        /// the value stays null.
        /// </summary>
        private async Task<(double? Value, long Handle)> AttachDynamicValueAsync(DynamicValue dynamicValue, IVariableConnectionManager variableConnectionManager)
        {
            double? returnValue = null;
            const long DefaultLong = 0L;
            long handle = DefaultLong;

            if (dynamicValue?.IsVariable == true)
            {
                handle = await variableConnectionManager.AddConnectionAsync(dynamicValue.VariableName, this).ConfigureAwait(false);
                if (handle == default)
                {
                    RuntimeServerAsync<TrendSystem, TrendSystemTraceGroups>.TraceSource.TraceError(TrendSystemTraceGroups.Initialization, "Failed to attach unknown variable '" + dynamicValue.VariableName + "' from trend hysteresis configuration.");
                }
            }

            if (dynamicValue?.IsConstant == true)
            {
                returnValue = dynamicValue.Value;
            }

            return (returnValue, handle);
        }

        Task IValueChangeCallback.OnValueChangedAsync(RemVariableValueChange variableValueChange, object previousValue)
        {
            var dataValue = Convert.ToDouble(variableValueChange.Value);

            if (variableValueChange.VariableHandle == (ulong)hysteresis.Handle)
            {
                hysteresis.Value = dataValue;
            }

            if (variableValueChange.VariableHandle == (ulong)minimum.Handle)
            {
                minimum.Value = dataValue;
            }

            if (variableValueChange.VariableHandle == (ulong)maximum.Handle)
            {
                maximum.Value = dataValue;
            }

            return Task.CompletedTask;
        }
    }
}
