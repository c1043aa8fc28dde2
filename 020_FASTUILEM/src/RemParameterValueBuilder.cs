/*
 * Keeps a list of named remote parameter values and lets callers add, replace, update, remove,
 * look up and enumerate them, using one localization values service for every create and
 * initialize call. Entries are matched by their Name: AddOrUpdate replaces an entry in place and
 * carries over its Comment, Storable and Index, or appends a new one. String inputs starting with
 * "@" or "$" become localizable text parameters and all other inputs become fixed value
 * parameters. Lookups use SingleOrDefault, so two entries with the same name make those calls
 * throw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;

namespace FAST.UI.LEM
{
    public class RemParameterValueBuilder : IParameterValueBuilder
    {
        /// <summary>
        /// Shared by every create, initialize and update call in this class and its subclass; null
        /// until it is set by the service constructor or by Create.
        /// </summary>
        protected ILocalizationValuesService LocalizationValuesService;
        private readonly List<RemParameterValue> parameterValues = new List<RemParameterValue>();


        /// <summary>
        /// Leaves LocalizationValuesService null, so Create must be called before values are
        /// created or updated.
        /// </summary>
        public RemParameterValueBuilder()
        {
        }

        public ILocalizationValuesService Create(IObjectService objectService)
        {
            // The out argument assigns the field whatever TryCreate returns, and that field value
            // is what the method returns.
            DynAlarms.LocalizationValuesService.TryCreate(objectService,out LocalizationValuesService);
            return LocalizationValuesService;
        }

        public static async Task<RemParameterValueBuilder> CreateAsync(ILocalizationValuesService localizationValuesService,
            params RemParameter[] parameters)
        {
            var pb = new RemParameterValueBuilder(localizationValuesService);
            // Each parameter is turned into a value with the same service, in array order and
            // without a check for duplicate names.
            pb.parameterValues.AddRange(parameters.Select(p => p.CreateParameterValue(localizationValuesService)));
            // The builder is only returned after every value has finished its first update.
            await pb.UpdateValuesAsync().ConfigureAwait(false);
            return pb;
        }

        public Task UpdateValuesAsync()
        {
            // All updates run concurrently; the returned task faults if any single update fails.
            return Task.WhenAll(parameterValues.Select(pV => pV.UpdateValueAsync(LocalizationValuesService)));
        }

        public void Remove(string name)
        {
            // Removes nothing when no entry has that name.
            var p = parameterValues.SingleOrDefault(pv => pv.Name == name);
            if (p != null) parameterValues.Remove(p);
        }


        public RemParameterValueBuilder(ILocalizationValuesService localizationValuesService)
        {
            LocalizationValuesService = localizationValuesService;
        }

        public Task AddOrUpdateValuesAsync(params (string name, object value)[] parameters)
        {
            // Only entries already in the list are initialized, and none are added; an entry with
            // no matching tuple, or a null array, is initialized with null. For example, entries A
            // and B with ("A", 5) give A the value 5 and B null.
            return Task.WhenAll(parameterValues.Select(pv =>
                pv.InitializeAsync(LocalizationValuesService, 0,
                    parameters?.SingleOrDefault(nv => pv.Name == nv.name).value!)));
        }


        public async Task AddOrUpdateLocalizableTextAsync(string name, LocalizableText value)
        {
            // An existing localizable text entry is changed in place. Any other entry with the
            // same name makes this return false, and that entry is then replaced.
            if(await TrySetLocalizableTextAsync(name, value)) return;
            // When this replaces an entry, AddOrUpdate keeps the old entry's Comment, Storable and
            // Index.
            var localizableTextParameter = new RemLocalizableTextParameterValue
            {
                LocalizableText = value.FullTextKey,
                ParameterValues = value.ParameterValues.ToArray(),
                Parameter = new RemLocalizableTextParameter { Name = name }
            };
            AddOrUpdate(localizableTextParameter);
        }
        
        /// <summary>
        /// Replaces an existing entry with the same name in place, otherwise appends.
        /// </summary>
        public async Task AddOrUpdateLocalizableTextAsync(string name, RemLocalizableTextParameter value)
        {
            // Unlike AddOrUpdate, the replacement does not inherit the old entry's Comment,
            // Storable or Index: Index is always null and Storable is always true. Nothing is
            // awaited, so the task is already complete on return.
            var localizableTextParameter = new RemLocalizableTextParameterValue
            {
                LocalizableText = value.LocalizableText,
                Parameter = new RemLocalizableTextParameter
                {
                    Name = name, LocalizableName = value.LocalizableName, LocalizableText = value.LocalizableText,
                    Index = null, Storable = true
                }
            };
            var index = parameterValues.FindIndex(itm => itm.Name == name);
            if (index != -1) parameterValues[index] = localizableTextParameter;
            else parameterValues.Add(localizableTextParameter);
        }

        public void AddOrUpdateRange(IEnumerable<RemParameterValue> parameterValueList)
        {
            // A null sequence is ignored; each item is merged in order, so a later duplicate name
            // replaces an earlier one.
            if (parameterValueList == null) return;
            foreach (var v in parameterValueList)
            {
                AddOrUpdate(v);
            }
        }

        public async Task<bool> TrySetValueAsync(string name, object value)
        {
            // A localizable text only updates an existing localizable text entry and never adds
            // one.
            if (value is LocalizableText localizableText)
            {
                return await TrySetLocalizableTextAsync(name, localizableText);
            }

            // Returns false when no entry has that name, without creating one.
            if (!TryGetParameter(name, out var parameterValue)) return false;
            try
            {
                await parameterValue.InitializeAsync(LocalizationValuesService, 0, value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> TrySetLocalizableTextAsync(string name, LocalizableText localizableText)
        {

            var parameterValue = parameterValues.SingleOrDefault(v => v.Name == name);
            // False for a missing name, and also for an entry of any other parameter value type.
            if (parameterValue is not RemLocalizableTextParameterValue parameterValueName) return false;
            // The existing entry is changed in place, so its Comment, Storable and Index stay as
            // they were.
            parameterValueName.LocalizableText = localizableText.FullTextKey;
            parameterValueName.ParameterValues = localizableText.ParameterValues.ToArray();
            return true;
        }


        public void AddOrUpdate(RemParameterValue parameterValue)
        {
            // Example: with an entry "Tag" whose Index is 3, adding a new "Tag" writes Index 3
            // onto the incoming object's Parameter and stores that object at the same position.
            var index = parameterValues.FindIndex(itm => parameterValue.Name == itm.Name);
            if (index != -1)
            {
                var oldParameter = parameterValues[index];
                parameterValue.Parameter.Comment = oldParameter.Parameter.Comment;
                parameterValue.Parameter.Storable = oldParameter.Parameter.Storable;
                parameterValue.Parameter.Index = oldParameter.Parameter.Index;
                parameterValues[index] = parameterValue;
            }
            else
            {
                parameterValues.Add(parameterValue);
            }
        }


        public IEnumerator<RemParameterValue> GetEnumerator()
        {
            // Enumerates a copy, so the list can be changed during a foreach without invalidating
            // the enumerator.
            var array = parameterValues.ToArray();
            return array.AsEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private async Task AddOrUpdateParameterFromString(string name, string value)
        {
            // Null or empty strings leave the list unchanged.
            if (string.IsNullOrEmpty(value)) return;
            RemParameter parameter;
            if (value.StartsWith("@"))
            {
                parameter = new RemLocalizableTextParameter();
            }
            else if (value.StartsWith("$"))
            {
                parameter = new RemLocalizableTextParameter();
                // Only the value is prefixed, so "$Key" is initialized as "@$Key".
                value = "@" + value;
            }
            else
            {
                parameter = new RemFixedValueParameter();
            }

            parameter.Name = name;
            var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
            await parameterValue.InitializeAsync(LocalizationValuesService, 0, value)
                .ConfigureAwait(false);
            AddOrUpdate(parameterValue);
        }

        public async Task AddOrUpdateValueAsync(string name, object value)
        {
            // Null is ignored rather than removing an existing entry; the subclass setters rely on
            // this for their empty inputs.
            if (value == null) return;

            if (value is LocalizableText localizableText)
            {
                await AddOrUpdateLocalizableTextAsync(name, localizableText);
                return;
            }

            if (value is RemLocalizableTextParameter localizableTextParameter)
            {
                await AddOrUpdateLocalizableTextAsync(name, localizableTextParameter);
                return;
            }

            RemParameter parameter;
            if (value is string stringValue)
            {
                if (stringValue.StartsWith("@"))
                {
                    parameter = new RemLocalizableTextParameter();
                }
                else if (stringValue.StartsWith("$"))
                {
                    parameter = new RemLocalizableTextParameter();
                    // Example: the string "$Name" becomes "@$Name" before initialization.
                    value = "@" + value;
                }
                else
                {
                    parameter = new RemFixedValueParameter();
                }
            }
            else
            {
                // Every non-string value, such as an int, is stored as a fixed value parameter.
                parameter = new RemFixedValueParameter();
            }

            parameter.Name = name;
            var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
            await parameterValue.InitializeAsync(LocalizationValuesService, 1033, value)
                .ConfigureAwait(false);
            AddOrUpdate(parameterValue);
        }

        public int Count => parameterValues.Count;

        public bool Contains(string key)
        {
            // Uses Any, so unlike TryGetParameter it does not throw when names repeat.
            return parameterValues.Any(itm => itm.Name == key);
        }

        public bool TryGetParameter(string key, out RemParameterValue value)
        {
            value = parameterValues.SingleOrDefault(itm => itm.Name == key);
            // On false, value is null.
            return value != null;
        }
    }
}
