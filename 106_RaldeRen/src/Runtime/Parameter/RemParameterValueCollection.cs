/*
 * Specializes the parameter collection to store RemParameterValue objects directly, with
 * LocalizableText as its text type, built through an optional localization values service. The
 * factory hooks return their argument unchanged, and writability is decided by the parameter's
 * interface type. Values are set by initializing the parameter value against the service. The two
 * initializer methods build a parameter list from definitions, by index or by name, and add
 * generated parameters for extra input. They then create, initialize and merge a value for each
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;

namespace RaldeRen.Runtime.Parameter
{
    public class RemParameterValueCollection : ParameterValueCollectionBase<RemParameterValue, LocalizableText>
    {
        public RemParameterValueCollection(RemParameterValue[] remParameterValues)
        {
            // No service is kept here, so later text creation and value initialization receive
            // null as their service.
            LocalizationValuesService = null;
            AddOrUpdateRange(remParameterValues);
        }

        public RemParameterValueCollection(ILocalizationValuesService localizationValuesService = null)
        {
            LocalizationValuesService = localizationValuesService;
        }

        protected ILocalizationValuesService LocalizationValuesService { get; }

        public static async Task<RemParameterValueCollection> CreateAsync(ILocalizationValuesService localizationValuesService, params RemParameter[] parameters)
        {
            var remParameterValueCollection = new RemParameterValueCollection(localizationValuesService);
            foreach (var p in parameters)
            {
                // TryAdd keeps the first parameter of a repeated name and skips later ones. Unlike
                // AddOrUpdate, it merges no metadata.
                remParameterValueCollection.ParameterValues.TryAdd(p.Name, p.CreateParameterValue(localizationValuesService));
            }

            // Values are refreshed from the service only after every parameter is in place.
            await remParameterValueCollection.UpdateValuesAsync().ConfigureAwait(false);

            return remParameterValueCollection;
        }

        public Task UpdateValuesAsync()
        {
            // Creates one update task per stored value, and all of them start before Task.WhenAll
            // waits for them.
            var updateParameterValueTasks = from parameterValue in ParameterValues.Values
                                            select parameterValue.UpdateValueAsync(LocalizationValuesService);

            return Task.WhenAll(updateParameterValueTasks);
        }

        protected override RemParameterValue CreateFixedValueParameterValue(RemFixedValueParameterValue parameterValue)
        {
            return parameterValue;
        }

        protected override RemParameterValue CreateLocalizableTextParameterValue(RemLocalizableTextParameterValue parameterValue)
        {
            return parameterValue;
        }

        protected override RemParameterValue GetRemParameterValue(RemParameterValue parameterValue)
        {
            return parameterValue;
        }

        protected override bool IsLocalizableTextParameterValue(RemParameterValue parameterValue)
        {
            return parameterValue is RemLocalizableTextParameterValue;
        }

        protected override bool IsWritableValueParameterValue(RemParameterValue parameterValue)
        {
            return IsWritableParameterValue(parameterValue.Parameter);
        }

        public static bool IsWritableParameterValue(IParameter parameter)
        {
            // Case order decides for a parameter that implements several interfaces. A system
            // time, variable, localizable enumeration or fixed value interface makes it writable
            // even if it also has a text interface. A null parameter matches no type pattern,
            // falls to default and gives false.
            switch (parameter)
            {
                case ISystemTimeParameter _:
                case IVariableParameter _:
                case ILocalizableEnumerationParameter _:
                case IFixedValueParameter _:
                    return true;

                case ILocalizableTextParameter _:
                case ILocalizableValueParameter _:
                case IObjectTextParameter _:
                case IVariableTextParameter _:
                default:
                    return false;
            }
        }

        protected override async Task<(bool success, LocalizableText value)> OnCreateText(string localizableText, (string name, object value)[] parameters)
        {
            var locText = await LocalizableText.CreateAsync(LocalizationValuesService, localizableText, parameters).ConfigureAwait(false);
            // Success simply means CreateAsync returned an instance, that is, the string passed
            // its text key check.
            return (locText != null, locText);
        }

        protected override async Task<bool> OnTrySetParameterValueAsync(RemParameterValue parameterValue, object value)
        {
            if (IsWritableValueParameterValue(parameterValue))
            {
                // Writable values are initialized through the service with language id 0 and the
                // given value.
                await parameterValue.InitializeAsync(LocalizationValuesService, 0, value).ConfigureAwait(false);
                return true;
            }
            return false;
        }

        protected override Task<bool> OnTrySetTextParameterAsync(RemParameterValue parameterValue, LocalizableText value)
        {
            if (value != null && parameterValue is RemLocalizableTextParameterValue ltpv)
            {
                ltpv.LocalizableText = value.FullTextKey;
                // The values are copied into a new array at this moment, so later additions to or
                // removals from the source text's collection do not reach this entry's array.
                ltpv.ParameterValues = value.ParameterValues.ToArray();
                return Task.FromResult(true);  
            }
            return Task.FromResult(false);
        }

        private static IParameter CreateParameter((string name, object value) nameValueTuple)
        {
            // Only a non-empty string starting with '@', or a LocalizableText, becomes a text
            // parameter; any other value, including null, gives a fixed-value parameter. Example:
            // ("2", "@x") gives a text parameter named 2, and ("3", 5) gives a fixed-value one.
            if (nameValueTuple.value is string text && !string.IsNullOrEmpty(text) && text.First() == '@')
            {
                return new RemLocalizableTextParameter() { Name = nameValueTuple.name };
            }
            else if (nameValueTuple.value is LocalizableText)
            {
                return new RemLocalizableTextParameter() { Name = nameValueTuple.name };
            }
            return new RemFixedValueParameter() { Name = nameValueTuple.name };
        }


        public async Task InitializeByIndexAsync(IParameter[] parameterDefinitions, params object[] values)
        {
            List<IParameter> parameters;

            // With no definitions, every value gets a generated parameter named by its 1-based
            // position, so values[0] is named "1".
            if (parameterDefinitions.IsNullOrEmpty())
            {
                if (values.IsNullOrEmpty())
                {
                    return;
                }

                parameters = values.Select((v, i) => CreateParameter(((i + 1).ToString(), v))).ToList();
            }
            else
            {
                parameters = parameterDefinitions.ToList();

                if (values.IsNotNullOrEmpty())
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A value position already claimed by a definition's index is skipped, and
                        // every other position gets a generated parameter. With definitions
                        // covering index 0 and three values, parameters named "2" and "3" are
                        // added.
                        if (!parameters.Any(pd => pd.TryGetIndex(out int index) && index == i))
                        {
                            parameters.Add(CreateParameter(((i + 1).ToString(), values[i])));
                        }
                    }
                }
            }

            foreach (var parameter in parameters)
            {
                object value = null;
                // The value is looked up by the parameter's zero-based index. A parameter without
                // an index, or one whose index is past the end of values, is initialized with
                // null.
                if (values != null && parameter.TryGetIndex(out int index) && index < values.Length)
                {
                    value = values[index];
                }
                var eip = parameter.CreateParameterValue(LocalizationValuesService);
                await eip.InitializeAsync(LocalizationValuesService, 0, value).ConfigureAwait(false);
                // Merging through AddOrUpdate keeps metadata from an entry already stored under
                // the same name.
                this.AddOrUpdate(eip);
            }
        }

        public async Task InitializeAsync(IParameter[] parameterDefinitions, params (string name, object value)[] nameValueTuples)
        {
            List<IParameter> parameters;

            if (parameterDefinitions.IsNullOrEmpty())
            {
                if (nameValueTuples.IsNullOrEmpty())
                {
                    return;
                }

                parameters = nameValueTuples.Select(CreateParameter).ToList();
            }
            else
            {
                parameters = parameterDefinitions.ToList();

                if (nameValueTuples.IsNotNullOrEmpty())
                {
                    foreach (var nameValueTuple in nameValueTuples)
                    {
                        // A tuple whose name matches no definition gets a generated parameter
                        // chosen by CreateParameter.
                        if (parameters.All(pd => pd.Name != nameValueTuple.name))
                        {
                            parameters.Add(CreateParameter(nameValueTuple));
                        }
                    }
                }
            }

            foreach (var parameter in parameters)
            {
                // A parameter missing from the tuples gets the default tuple's null value. Two
                // tuples with the same name make SingleOrDefault throw InvalidOperationException.
                var value = nameValueTuples?.SingleOrDefault(nv => nv.name == parameter.Name).value;
                var eip = parameter.CreateParameterValue(LocalizationValuesService);
                await eip.InitializeAsync(LocalizationValuesService, 0, value).ConfigureAwait(false);
                this.AddOrUpdate(eip);
            }
        }
    }
}
