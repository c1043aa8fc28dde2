/*
 * Builds alarm results and remote alarm definitions from active alarms and sorts alarm parameter
 * values into groups for them. The extension methods make fixed error results and convert remote
 * parameter values into name/value tuples. ParameterHelper takes such tuples and splits them into
 * alarm, text and custom arrays, using the parameter names declared by the alarm's localizable
 * text. ToRemAlarmDefinition then copies that text's parameter definitions into the outgoing
 * definition. ParameterHelper also serves as the localization values service that text parameter
 * values call back into when they are created and initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectServerExtension.Alarm;
using RaldeRen.ProjectServerExtension.Base;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server;

namespace RaldeRen.Runtime
{
    public static class ActivatedAlarmExtensions
    {
        /// <summary>
        /// Error results carry id 0 and acknowledge mode WhenIncoming, so no alarm is created and
        /// only the result code tells callers which check failed.
        /// </summary>
        public static ActivatedAlarm ErrorInvalidClass(this ActiveAlarm activeAlarm)
        {
            return new ActivatedAlarm(activeAlarm.FullName, 0, AcknowledgeMode.WhenIncoming, ActivatedAlarmResult.InvalidClass);
        }

        public static ActivatedAlarm ErrorInvalidGroup(this ActiveAlarm activeAlarm)
        {
            return new ActivatedAlarm(activeAlarm.FullName, 0, AcknowledgeMode.WhenIncoming, ActivatedAlarmResult.InvalidGroup);
        }

        public static ActivatedAlarm ErrorCreateAlarm(this ActiveAlarm activeAlarm)
        {
            return new ActivatedAlarm(activeAlarm.FullName, 0, AcknowledgeMode.WhenIncoming, ActivatedAlarmResult.UnknownError);
        }

        /// <summary>
        /// The changed alarm has no name and state None, and it echoes the unknown id back so the
        /// caller can match the failure to its request.
        /// </summary>
        public static ChangedAlarm UnknownAlarmId(this AlarmStateInfo info)
        {
            return new ChangedAlarm(null, info.Id, AlarmState.None, ChangedAlarmResult.InvalidId);
        }

        /// <summary>
        /// AttachedParameters comes from the helper's text definition and is null when the
        /// localizable text had no definition. LowActive is always false here.
        /// </summary>
        public static RemAlarmDef ToRemAlarmDefinition(this ActiveAlarm activeAlarm, uint id, RemAcknowledgeMode mode, ParameterHelper parameterHelper)
        {
            return new RemAlarmDef
            {
                Name = activeAlarm.Name,
                GroupFullName = activeAlarm.GroupFullName,
                Class = activeAlarm.Class,
                TextID = activeAlarm.LocalizableText,
                AcknowledgeMode = mode,
                ID = id,
                AttachedParameters = parameterHelper.GetParameters(),
                LocalizableName = activeAlarm.LocalizableName,
                LowActive = false,
                Priority = activeAlarm.Priority
            };
        }

        public static (string name, object value)[] ToValueTuples(this RemParameterValue[] parameters)
        {
            return parameters.Select(ToValueTuple).ToArray();
        }

        public static (string name, object value) ToValueTuple(this RemParameterValue parameter)
        {
            // Cases are tested in order, so the first matching pattern decides which member
            // becomes the value. Any other parameter type throws ArgumentOutOfRangeException, and
            // ToValueTuples lets that exception stop the whole conversion.
            switch (parameter)
            {
                case RemLocalizableTextParameterValue localizableTextParameterValue:
                    return (localizableTextParameterValue.Name, localizableTextParameterValue.LocalizableText);
                case RemLocalizedValueParameterValue localizedValueParameterValue:
                    return (localizedValueParameterValue.Name, localizedValueParameterValue.Value);
                case RemFixedValueParameterValue fixedValueParameterValue:
                    return (fixedValueParameterValue.Name, fixedValueParameterValue.Value);
                case RemLocalizedTextParameterValue localizedTextParameterValue:
                    return (localizedTextParameterValue.Name, localizedTextParameterValue.LocalizedText);
                case RemValueParameterValue remParameterValue:
                    return (remParameterValue.Name, remParameterValue.Value);
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameter));
            }

        }
    }

    public class ParameterHelper : ILocalizationValuesService
    {
        private readonly Communicator communicator;
        private readonly TextParameterCollection textParameterCollection;
        private readonly TextParameterCollection.TextObject textDefinition;

        /// <summary>
        /// The text definition must be loaded before grouping, because a value counts as a text
        /// parameter only if its name is declared there. A group with no matching values leaves its
        /// property null.
        /// </summary>
        public ParameterHelper(Communicator communicator, string localizableText, (string name, object value)[] parameterValues)
        {
            this.communicator = communicator;
            textParameterCollection = new TextParameterCollection(communicator, 0);
            textDefinition = textParameterCollection.GetTextDefinition(localizableText);

            // GetTaggedParameters is lazy, so its ArgumentException for a non-integer PARAM2 is
            // raised here, inside the constructor.
            var tagGroup = GetTaggedParameters(textDefinition, parameterValues).GroupBy(p => p.group);
            foreach (var paramGroup in tagGroup)
            {
                switch (paramGroup.Key)
                {
                    case ParameterGroup.Text:
                        // Text and alarm values are sorted by parameter name to give a stable
                        // position order. Custom values keep the order in which they were passed
                        // in.
                        TextParameters = paramGroup.OrderBy(pv => pv.name).Select(pv => pv.value).ToArray();
                        break;
                    case ParameterGroup.Alarm:
                        AlarmParameters = paramGroup.OrderBy(pv => pv.name).Select(pv => pv.value).ToArray();
                        break;
                    case ParameterGroup.Custom:
                        CustomParameters = paramGroup.Select(pv => pv.value).ToArray();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public object[] AlarmParameters { get; set; }
        public object[] TextParameters { get; set; }
        public object[] CustomParameters { get; set; }

        public enum ParameterGroup
        {
            Text,
            Alarm,
            Custom
        }

        /// <summary>
        /// Each value is tagged by the first rule that matches: PARAM1 and PARAM2 go to Alarm,
        /// names declared by the text go to Text, and everything else goes to Custom. For example,
        /// a value "x" = 5 that the text does not declare becomes the Custom entry { "x",
        /// IFixedValueParameter, 5 }.
        /// </summary>
        private static IEnumerable<(ParameterGroup group, string name, object value)> GetTaggedParameters(TextParameterCollection.TextObject textObject, (string name, object value)[] parameterValues)
        {
            foreach (var parameterValue in parameterValues)
            {
                if (parameterValue.name == ParameterConstants.PARAM1)
                {
                    // PARAM1 is stored as a string. A null value throws a NullReferenceException
                    // here.
                    yield return (ParameterGroup.Alarm, parameterValue.name, parameterValue.value.ToString());
                    continue;
                }

                if (parameterValue.name == ParameterConstants.PARAM2)
                {
                    // A boxed int is used directly, and any other value is converted with the
                    // invariant culture. For example, "42" becomes 42, while "4.2" or "abc"
                    // throws.
                    var intval = parameterValue.value as int? ??
                        (parameterValue.value.TryChangeType(out int value, System.Globalization.CultureInfo.InvariantCulture)
                        ? value
                        : throw new ArgumentException($"Parameter {parameterValue.name} must be a integer."));

                    yield return (ParameterGroup.Alarm, parameterValue.name, intval);
                    continue;
                }

                if (textObject?.Parameters?.Any(p => p.Name == parameterValue.name) == true)
                {
                    yield return (ParameterGroup.Text, parameterValue.name, parameterValue.value);
                    continue;
                }

                // Strings that are localizable text keys become localizable-text entries, with the
                // key repeated in the last two slots. All other custom values become fixed-value
                // entries.
                if (parameterValue.value is string s && s.IsLocalizableTextKey())
                {
                    yield return (ParameterGroup.Custom, parameterValue.name, new object[] { parameterValue.name, ParameterType.ILocalizableTextParameter, s, s });
                    continue;
                }

                yield return (ParameterGroup.Custom, parameterValue.name, new object[] { parameterValue.name, ParameterType.IFixedValueParameter, parameterValue.value });
            }
        }

        public RemParameter[] GetParameters()
        {
            return textDefinition?.Parameters;
        }

        #region ILocalizationValuesService Members

        async Task<string> ILocalizationValuesService.GetLocalizedFormatAsync(int lcid, string textKey)
        {
            throw new NotImplementedException();
        }

        async Task<object> ILocalizationValuesService.GetLocalizedValueAsync(int lcid, string textKey)
        {
            throw new NotImplementedException();
        }

        async Task<TextSegment[]> ILocalizationValuesService.GetLocalizedTextFragmentsAsync(int lcid, string textKey)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An invalid text key returns an empty array instead of throwing.
        /// </summary>
        Task<RemParameterValue[]> ILocalizationValuesService.GetTextParameterValuesAsync(string textKey)
        {
            var localizableText = textParameterCollection.GetTextDefinition(textKey);
            if (!localizableText.Valid)
            {
                return Task.FromResult(Array.Empty<RemParameterValue>());
            }

            // Each parameter is created and initialized with this helper as its service, so
            // initialization can call back into GetVariableValueAsync. Task.WhenAll runs these
            // concurrently and returns the results in declaration order.
            return Task.WhenAll(localizableText.Parameters.Select(async pd =>
              {
                  var parameterValue = pd.CreateParameterValue(this);
                  await parameterValue.InitializeAsync(this, 0).ConfigureAwait(false);
                  return parameterValue;
              }));
        }

        async Task<RemVariableValue> ILocalizationValuesService.GetVariableValueAsync(string variableName, bool avoidCache)
        {
            // Resolves the variable name to a handle and reads it synchronously. avoidCache is
            // passed through, and the result is null when the read returns no values.
            uint handle = communicator.GetItemHandle(variableName);
            var values = communicator.SyncReadItems(new[] { handle }, avoidCache);

            return values.VariableValues.FirstOrDefault();
        }

        Task<string> ILocalizationValuesService.GetLocalizableVariableNameAsync(string variableName)
        {
            // Returns null when no item info is found for the name.
            return Task.FromResult(communicator.GetFullItemInfos(new[] { variableName })?.FirstOrDefault()?.LocalizableText);
        }

        async Task<UnitValue> ILocalizationValuesService.CalculateUnitValueAsync(int lcid, string variableName, object value)
        {
            throw new NotImplementedException();
        }

        bool ILocalizationValuesService.ForceUseUnitOnVariableParameter => false;

        IFormatProvider ILocalizationValuesService.GetFormatProvider(int lcid)
        {
            throw new NotImplementedException();
        }

        async Task<string> ILocalizationValuesService.GetLocalizableKeyFromHierarchicalKeyAsync(string hierarchicalKey)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
