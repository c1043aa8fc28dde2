/*
 * Adds fixed-name slots to the parameter builder: Param1, LocalizableParam1, Param2, Tag, and a
 * text parameter whose name is held in TextParameterName. The slot setters pass their input to
 * AddOrUpdateValueAsync and turn null, empty or zero inputs into null, which that method ignores.
 * The getters read an entry through TryGetParameter and return a default when it is missing. The
 * text setters build a localizable or fixed text parameter, initialize it and merge it through
 * AddOrUpdate.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;

namespace FAST.UI.LEM
{
    public class SystemRemParameterValueBuilder : RemParameterValueBuilder, ISystemParameterValueBuilder
    {
        internal const string PARAM1 = "Param1";
        internal const string LOCALIZABLE_PARAM1 = "LocalizableParam1";
        internal const string PARAM2 = "Param2";
        internal const string TAG = "Tag";
        /// <summary>
        /// A mutable static rather than a constant, so assigning it changes the name used by every
        /// later text setter call in all instances.
        /// </summary>
        public static string TextParameterName = "#Text#";

        public Task SetParam1ValueAsync(string parameter1)
        {
            // An empty string is passed on as null, so an existing Param1 entry keeps its value.
            return string.IsNullOrEmpty(parameter1) ? AddOrUpdateValueAsync(PARAM1, null) : AddOrUpdateValueAsync(PARAM1, parameter1);
        }

        public Task SetParam1ValueAsync(RemLocalizableTextParameter parameter1)
        {
            return parameter1 == null ? AddOrUpdateValueAsync(PARAM1, null) : AddOrUpdateValueAsync(PARAM1, parameter1);
        }

        public Task SetLocalizableParam1ValueAsync(string localizableParameter1)
        {
            return string.IsNullOrEmpty(localizableParameter1) ? AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, null) : AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, localizableParameter1);
        }

        public Task SetLocalizableParam1ValueAsync(RemLocalizableTextParameter localizableTextParameter1)
        {
            return localizableTextParameter1 == null ? AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, null) : AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, localizableTextParameter1);
        }
        
        public Task SetParam2ValueAsync(int parameter2)
        {
            // Zero is passed on as null, which AddOrUpdateValueAsync ignores, so an existing
            // Param2 entry is left as it is.
            return parameter2 == 0 ? AddOrUpdateValueAsync(PARAM2, null) : AddOrUpdateValueAsync(PARAM2, parameter2);
        }

        public Task SetTagValueAsync(object tag)
        {
            return tag == null ? AddOrUpdateValueAsync(TAG, null) : AddOrUpdateValueAsync(TAG, tag);
        }


        public string GetLocalizableParam1Value()
        {
            // Returns an empty string when no LocalizableParam1 entry exists.
            var value = TryGetParameter(LOCALIZABLE_PARAM1, out var p) ? p.GetValue().ToString() : string.Empty;
            return value;
        }
        
        public string GetParam1Value()
        {
            var value = TryGetParameter(PARAM1, out var p) ? p.GetValue().ToString() : string.Empty;
            return value;
        }

        public int GetParam2Value()
        {
            // The stored value is converted with Convert.ToInt32, so a stored string such as "7"
            // reads back as 7; a missing entry gives 0.
            var value = TryGetParameter(PARAM2, out var p) ?Convert.ToInt32( p.GetValue()) : 0;
            return value;
        }

        public object GetTagValue()
        {
            // A missing Tag gives a boxed int 0, not null.
            var value = TryGetParameter(TAG, out var p) ? p.GetValue() : 0;
            return value;
        }

        public async Task SetTextParameterValueAsync(LocalizableText text)
        {
            // A null text leaves the list unchanged.
            if (text == null) return;
            // Only the text's FullTextKey is used here, and the entry is always marked Storable.
            var parameter = new RemLocalizableTextParameter
                {LocalizableText = text.FullTextKey, Name = TextParameterName, Storable = true};
            var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
            await parameterValue.InitializeAsync(LocalizationValuesService, 0, null)
                .ConfigureAwait(false);
            AddOrUpdate(parameterValue);
        }

        public async Task SetTextParameterValueAsync(string localizableText, string localizableName, int? index,
            string comment, string name, bool storable)
        {
            // Both the text and the name are needed; if either is null, nothing is added.
            if (localizableText == null || localizableName == null) return;
            var parameter = new RemLocalizableTextParameter
            {
                LocalizableText = localizableText, LocalizableName = localizableName, Index = index,
                Comment = comment, Name = TextParameterName, Storable = storable
            };
            var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
            await parameterValue.InitializeAsync(LocalizationValuesService, 0, null)
                .ConfigureAwait(false);
            AddOrUpdate(parameterValue);
        }
        
        public async Task SetTextParameterValueAsync(string text, params (string Name, object Value)[] textParameters)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Only text starting with "@" is treated as localizable; the textParameters take part
            // only in that branch.
            if (text[0] == '@')
            {
                var localizableText = await LocalizableText.CreateAsync(LocalizationValuesService, text, textParameters)
                    .ConfigureAwait(false);
                await SetTextParameterValueAsync(localizableText).ConfigureAwait(false);
            }
            else
            {
                // Storable false only holds for a new entry, because AddOrUpdate copies Storable
                // from any entry it replaces.
                var parameter = new RemFixedValueParameter
                    {Name = TextParameterName, Storable = false};
                var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
                await parameterValue.InitializeAsync(LocalizationValuesService, 0, text).ConfigureAwait(false);
                AddOrUpdate(parameterValue);
            }
        }


        public async Task SetTextParameterValueAsync(IObjectService objectService, string text, params (string Name, object Value)[] textParameters)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (text[0] == '@')
            {
                // When one can be created, replaces the builder's service for this and all later
                // calls, also for other parameters.
                if (DynAlarms.LocalizationValuesService.TryCreate(objectService, out var createdService))
                    LocalizationValuesService = createdService;
                // Uses the service chosen above, which is the newly created one when TryCreate
                // succeeded.
                var localizableText = await LocalizableText.CreateAsync(LocalizationValuesService, text, textParameters)
                    .ConfigureAwait(false);
                await SetTextParameterValueAsync(localizableText).ConfigureAwait(false);
            }
            else
            {
                var parameter = new RemFixedValueParameter
                    {Name = TextParameterName, Storable = false};
                var parameterValue = parameter.CreateParameterValue(LocalizationValuesService);
                await parameterValue.InitializeAsync(LocalizationValuesService, 0, text).ConfigureAwait(false);
                AddOrUpdate(parameterValue);
            }
        }

        /// <summary>
        /// Routes through AddOrUpdateLocalizableTextAsync, which updates an existing localizable
        /// text entry in place or otherwise replaces or adds one.
        /// </summary>
        public Task SetLocalizableParam1ValueAsync(LocalizableText localizableTextParameter1)
        {
            return localizableTextParameter1 == null ? AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, null) : AddOrUpdateValueAsync(LOCALIZABLE_PARAM1, localizableTextParameter1);
        }

        public SystemRemParameterValueBuilder(ILocalizationValuesService localizationValuesService) : base(localizationValuesService)
        {
        }
    }
}
