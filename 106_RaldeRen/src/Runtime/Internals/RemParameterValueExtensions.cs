/*
 * Converts between the various RemParameterValue kinds and a plain object value, and between
 * parameters and the source string each one is bound to, using type switches. Unknown kinds throw
 * ArgumentOutOfRangeException, while null inputs are passed through or ignored. The async helpers
 * forward initialization, recalculation and update to values that implement IRemParameterValue and
 * complete immediately for any others. The array overloads run these calls for all elements
 * concurrently with Task.WhenAll.
 */
namespace RaldeRen.Runtime.Internals
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using RaldeRen.Runtime.FormatingText;
    using RaldeRen.RemoteService;

    public static class RemParameterValueExtensions
    {
        static readonly string[] excludedNames = new[] { "param1", "param2" };

        public static object GetValue(this RemParameterValue parameterValue)
        {
            // Cases are tested top to bottom, so a value matching more than one listed type yields
            // the member of the first match.
            switch (parameterValue)
            {
                case null:
                {
                    return null;
                }
                case RemLocalizableTextParameterValue localizableTextParameterValue:
                {
                    // Returns the key derived from the localizable text rather than the stored
                    // text itself.
                    return localizableTextParameterValue.LocalizableText.ToLocalizableTextKey();
                }
                case RemLocalizedValueParameterValue localizedValueParameterValue:
                {
                    return localizedValueParameterValue.Value;
                }
                case RemFixedValueParameterValue fixedValueParameterValue:
                {
                    return fixedValueParameterValue.Value;
                }
                case RemLocalizedTextParameterValue localizedTextParameterValue:
                {
                    return localizedTextParameterValue.LocalizedText;
                }
                case RemUnitVariableParameterValue unitVariableParameterValue:
                {
                    return unitVariableParameterValue.RawValue;
                }
                case RemValueParameterValue valueParameterValue:
                {
                    return valueParameterValue.Value;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(parameterValue));
        }

        public static void SetValue(this RemParameterValue parameterValue, object value)
        {
            // Mirror of GetValue with the same case order. Text members receive value?.ToString(),
            // so null stays null and an integer 42 is stored as "42".
            switch (parameterValue)
            {
                case null:
                    return;
                case RemLocalizableTextParameterValue localizableTextParameterValue:
                    localizableTextParameterValue.LocalizableText = value?.ToString();
                    break;
                case RemLocalizedValueParameterValue localizedValueParameterValue:
                    localizedValueParameterValue.Value = value;
                    break;
                case RemFixedValueParameterValue fixedValueParameterValue:
                    fixedValueParameterValue.Value = value;
                    break;
                case RemLocalizedTextParameterValue localizedTextParameterValue:
                    localizedTextParameterValue.LocalizedText = value?.ToString();
                    break;
                case RemUnitVariableParameterValue unitVariableParameterValue:
                    unitVariableParameterValue.RawValue = value;
                    break;
                case RemValueParameterValue valueParameterValue:
                    valueParameterValue.Value = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameterValue));
            }
        }

        public static string GetSource(this RemParameterValue parameterValue)
        {
            if (parameterValue == null)
            {
                return null;
            }

            // A localized-text wrapper answers with its own text when it has one; otherwise the
            // source is looked up on the parameter of the value it wraps.
            if (parameterValue is RemLocalizedTextParameterValue locParameterValue)
            {
                parameterValue = locParameterValue.ParameterValue;
                if (locParameterValue.LocalizedText != null)
                    return locParameterValue.LocalizedText;
            }

            // Fixed-value and system-time parameters have no source and yield null; any parameter
            // type not listed throws.
            switch (parameterValue.Parameter)
            {
                case ILocalizableValueParameter localizableValueParameter:
                    return localizableValueParameter.ValueKey;
                case IFixedValueParameter fixedValueParameter:
                    return null;
                case IVariableParameter variableParameter:
                    return variableParameter.VariableName;
                case IVariableTextParameter variableTextParameter:
                    return variableTextParameter.VariableName;
                case ILocalizableEnumerationParameter localizableEnumParameter:
                    return localizableEnumParameter.VariableName;
                case ISystemTimeParameter systemTimeParameter:
                    return null;
                case ILocalizableTextParameter localizableTextParameter:
                    return localizableTextParameter.LocalizableText;
                case IObjectTextParameter objectTextParameter:
                    return objectTextParameter.HierarchicalKey;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Counterpart of GetSource, applied to the parameter itself: fixed-value and system-time
        /// parameters silently ignore the source, and a null parameter is a no-op.
        /// </summary>
        public static void SetSource(this IParameter parameter, string source)
        {
            if (parameter == null)
            {
                return;
            }

            switch (parameter)
            {
                case ILocalizableValueParameter localizableValueParameter:
                    localizableValueParameter.ValueKey = source; break;
                case IFixedValueParameter _:
                    break;
                case IVariableParameter variableParameter:
                    variableParameter.VariableName = source; break;
                case IVariableTextParameter variableTextParameter:
                    variableTextParameter.VariableName = source; break;
                case ILocalizableEnumerationParameter localizableEnumParameter:
                    localizableEnumParameter.VariableName = source; break;
                case ISystemTimeParameter _:
                    break;
                case ILocalizableTextParameter localizableTextParameter:
                    localizableTextParameter.LocalizableText = source; break;
                case IObjectTextParameter objectTextParameter:
                    objectTextParameter.HierarchicalKey = source; break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Creates the value for this parameter, initializes it with the given value and language,
        /// and casts the result to T; the cast throws if the created kind is not a T.
        /// </summary>
        public static async Task<T> ToInitializedParameterValueAsync<T>(this RemParameter parameter, ILocalizationValuesService objectService, int language, object value) where T : RemParameterValue
        {
            RemParameterValue result = parameter.CreateParameterValue(objectService);
            await result.InitializeAsync(objectService, language, value).ConfigureAwait(false);

            return (T)result;
        }

        public static async Task InitializeAsync(this RemParameterValue[] parameterValues, ILocalizationValuesService objectService, int language)
        {
            if (parameterValues == null)
            {
                return;
            }

            // All elements start at once; the returned task completes when all have finished. A
            // null element ends up in InitializeAsync below, which returns a completed task for
            // it.
            await Task.WhenAll(parameterValues.Select(pV => pV.InitializeAsync(objectService, language))).ConfigureAwait(false);
        }

        public static async Task RecalculateValuesAsync(this RemParameterValue[] parameterValues, ILocalizationValuesService objectService, int lcid)
        {
            if (parameterValues == null)
            {
                return;
            }

            // Same concurrent fan-out as InitializeAsync, with the language passed on as lcid.
            await Task.WhenAll(parameterValues.Select(pV => pV.RecalculateValueAsync(objectService, lcid))).ConfigureAwait(false);
        }

        public static async Task UpdateValuesAsync(this RemParameterValue[] parameterValues, ILocalizationValuesService objectService)
        {
            if (parameterValues == null)
            {
                return;
            }

            await Task.WhenAll(parameterValues.Select(pV => pV.UpdateValueAsync(objectService))).ConfigureAwait(false);
        }

        /// <summary>
        /// Only values implementing IRemParameterValue do any work; any other value, including
        /// null, completes immediately.
        /// </summary>
        public static Task InitializeAsync(this RemParameterValue paramValue, ILocalizationValuesService objectService, int language, object value = null)
        {
            if (paramValue is IRemParameterValue remParameterValue)
            {
                return remParameterValue.InitializeAsync(objectService, language, value);
            }

            return Task.CompletedTask;
        }

        public static Task RecalculateValueAsync(this RemParameterValue paramValue, ILocalizationValuesService objectService, int language)
        {
            // Unlike InitializeAsync and UpdateValueAsync, recalculation acts on the value inside
            // a localized-text wrapper, not on the wrapper itself.
            if (paramValue is RemLocalizedTextParameterValue localizedTextParameterValue)
            {
                paramValue = localizedTextParameterValue.ParameterValue;
            }

            if (paramValue is IRemParameterValue remParameterValue)
            {
                return remParameterValue.RecalculateValueAsync(objectService, language);
            }

            return Task.CompletedTask;
        }

        public static Task UpdateValueAsync(this RemParameterValue paramValue, ILocalizationValuesService objectService)
        {
            // Same delegation rule as InitializeAsync: values without IRemParameterValue complete
            // immediately.
            if (paramValue is IRemParameterValue remParameterValue)
            {
                return remParameterValue.UpdateValueAsync(objectService);
            }

            return Task.CompletedTask;
        }
    }
}
