/*
 * Ties an enumeration text parameter to its variable. Creation reads the variable name from the
 * parameter definition and loads the first text. Each later value change sets the parameter again
 * and reports which sub-parameter values appeared or disappeared, so the caller can attach or
 * detach them.
 */
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.System.DataAccess;
using RemService = RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
    /// <summary>
    /// Keeps an enumeration text parameter current: the enumeration variable's value selects the
    /// text ("TextGroupFullName.value"); a change replaces the text and its sub-parameters.
    /// </summary>
    internal class EnumerableVariableParameterValue : UpdateVariableParameterValueBase
    {
        private EnumerableVariableParameterValue(LocalizationValuesService textService, RemService.RemLocalizableTextParameterValue parameterValue, IVariableManager variableManager, ILanguageManager languageManager)
            : base(textService, parameterValue, variableManager, languageManager)
        {
            // The cast throws an InvalidCastException for any other parameter kind, so only
            // enumeration parameters may be passed.
            var enumerationParameter = (ILocalizableEnumerationParameter)parameterValue.Parameter;
            this.VariableName = enumerationParameter.VariableName;
            this.UseUnitConversion = enumerationParameter.UseUnitConversion;
        }

        /// <summary>
        /// Creates the updater and sets the text from the variable's current value.
        /// </summary>
        internal static async Task<EnumerableVariableParameterValue> CreateWithValueAsync(LocalizationValuesService textService, RemService.RemLocalizableTextParameterValue parameterValue, IVariableManager variableManager, ILanguageManager languageManager)
        {
            var updater = new EnumerableVariableParameterValue(textService, parameterValue, variableManager, languageManager);
            // The value is loaded before the updater is returned, so the returned updater already
            // carries the text for the variable's current value.
            await ((RemService.IRemParameterValue)parameterValue).UpdateValueAsync(textService).ConfigureAwait(false);
            return updater;
        }

        protected override async Task<ParameterChangedEventArgs> OnVariableValueChangedAsync(VariableChangedEventArgs e)
        {
            if (e == null)
            {
                return ParameterChangedEventArgs.Nothing;
            }

            var textParameterValue = (RemService.RemLocalizableTextParameterValue)this.ParameterValue;
            // The old sub-parameters are captured before SetValueAsync, which can replace them; a
            // missing array counts as empty.
            var previous = textParameterValue.ParameterValues ?? new RemService.RemParameterValue[0];

            await ((RemService.IRemParameterValue)textParameterValue).SetValueAsync(this.LocalizationValuesService, this.languageManager.CurrentLcid, e.RawValue, (int)e.Quality.Value, e.Timestamp).ConfigureAwait(false);

            var current = textParameterValue.ParameterValues ?? new RemService.RemParameterValue[0];
            // Except works as a set difference: with previous {a, b} and current {b, c}, c is
            // reported as new and a as removed, while b, kept by both, is left alone.
            return new ParameterChangedEventArgs
            {
                PreviousSubParameterValues = previous.Except(current).ToArray(),
                CurrentSubParameterValues = current.Except(previous).ToArray()
            };
        }
    }
}
