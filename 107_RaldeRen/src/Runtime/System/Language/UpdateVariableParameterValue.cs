/*
 * Binds a text parameter to a runtime variable so the text updates when the variable changes. The
 * base class looks up the variable by VariableName on attach, subscribes to its Changed event and
 * attaches it. Each change goes to the subclass, and the result is raised as ParameterChanged,
 * which LocalizedText handles by reformatting. UpdateVariableParameterValue takes the variable
 * name from the parameter and writes each new value into the parameter value.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.Runtime.System.Diagnostics;
using RemService = RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
    internal abstract class UpdateVariableParameterValueBase : IUpdateParameterValue
    {
        protected readonly IVariableManager variableManager;
        protected readonly ILanguageManager languageManager;
        /// <summary>
        /// Null until DoAttachAsync finds the variable; it stays null when the lookup fails.
        /// </summary>
        private IVariable variable;

        protected abstract Task<ParameterChangedEventArgs> OnVariableValueChangedAsync(VariableChangedEventArgs e);

        /// <summary>
        /// Must be set by the subclass constructor, because DoAttachAsync reads it.
        /// </summary>
        protected string VariableName { get; set; }

        protected bool UseUnitConversion { get; set; }

        protected IVariable Variable => this.variable;

        private readonly LocalizationValuesService textService;
        protected ILocalizationValuesService LocalizationValuesService => this.textService;

        internal UpdateVariableParameterValueBase(LocalizationValuesService textService, RemService.RemParameterValue parameterValue, IVariableManager variableManager, ILanguageManager languageManager)
        {
            this.variableManager = variableManager;
            this.languageManager = languageManager;
            this.textService = textService;
            this.parameterValue = parameterValue;
        }

        private readonly RemService.RemParameterValue parameterValue;

        public RemService.RemParameterValue ParameterValue => this.parameterValue;

        /// <summary>
        /// Returns false and logs an error when no variable has this name, leaving nothing
        /// subscribed. Otherwise the unit conversion setting is copied onto the variable before it
        /// is subscribed and attached.
        /// </summary>
        public async Task<bool> DoAttachAsync()
        {
            this.variable = await this.variableManager.GetVariableAsync(this.VariableName).ConfigureAwait(false);
            if (this.variable == null)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, "Runtime System", RuntimeSystemTraceGroups.Language, "variable not found: {0}", this.VariableName);
                return false;
            }

            this.Variable.UseUnitConversion = this.UseUnitConversion;
            this.variable.Changed += this.OnVariableChangeAsync;
            await this.variable.AttachAsync(true).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Unsubscribes and detaches only if a variable was found. The result tells whether
        /// ParameterChanged still has subscribers, and LocalizedText uses it to decide whether to
        /// unsubscribe.
        /// </summary>
        public async Task<bool> DoDetachAsync()
        {
            if (this.variable != null)
            {
                this.variable.Changed -= this.OnVariableChangeAsync;
                await this.variable.DetachAsync().ConfigureAwait(false);
            }

            return this.ParameterChanged != null;
        }

        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;

        /// <summary>
        /// Values arrive through variable events, so timer ticks never report a change.
        /// </summary>
        public bool UpdateByTimer(DateTime timestamp)
        {
            return false;
        }

        /// <summary>
        /// As an async void handler, it catches and drops every exception so none escapes from the
        /// variable's event.
        /// </summary>
        private async void OnVariableChangeAsync(object sender, VariableChangedEventArgs e)
        {
            try
            {
                var parameterChangedEventArgs = await this.OnVariableValueChangedAsync(e).ConfigureAwait(false);
                this.FireParameterChanged(parameterChangedEventArgs);
            }
            catch (Exception)
            {
                // To avoid unhandled exception
            }
        }

        private void FireParameterChanged(ParameterChangedEventArgs parameterChangedEventArgs)
        {
            this.ParameterChanged?.Invoke(this, parameterChangedEventArgs);
        }
    }

    internal class UpdateVariableParameterValue : UpdateVariableParameterValueBase
    {
        internal UpdateVariableParameterValue(LocalizationValuesService textService, RemService.RemValueParameterValue parameterValue, IVariableManager variableManager, ILanguageManager languageManager) : base(textService, parameterValue, variableManager, languageManager)
        {
            // Throws InvalidCastException when the parameter is not an IVariableParameter;
            // CollectUpdatableParameterValuesAsync creates this class only for the
            // IVariableParameter type.
            var variableParameter = (IVariableParameter)parameterValue.Parameter;
            this.VariableName = variableParameter.VariableName;
            this.UseUnitConversion = variableParameter.UseUnitConversion;
        }

        /// <summary>
        /// A null event returns Nothing without writing a value. Unit variable values also get the
        /// variable's unit text; other IRemParameterValue values are set for the current LCID,
        /// blocking until SetValueAsync completes. Every path returns Nothing, so LocalizedText
        /// changes no nested updaters and only reformats.
        /// </summary>
        protected override Task<ParameterChangedEventArgs> OnVariableValueChangedAsync(VariableChangedEventArgs e)
        {
            if (e == null)
            {
                return Task.FromResult(ParameterChangedEventArgs.Nothing);
            }

            if (this.ParameterValue is RemService.RemUnitVariableParameterValue unitVariableParameterValue)
            {
                unitVariableParameterValue.SetUnitValue(e.Value, e.RawValue, (int)e.Quality.Value, e.Timestamp, this.Variable?.UnitText);
            }
            else if (this.ParameterValue is RemService.IRemParameterValue remParameterValue)
            {
                remParameterValue.SetValueAsync(this.LocalizationValuesService, this.languageManager.CurrentLcid, e.Value, (int)e.Quality.Value, e.Timestamp).GetAwaiter().GetResult();
            }

            return Task.FromResult(ParameterChangedEventArgs.Nothing);
        }
    }
}
