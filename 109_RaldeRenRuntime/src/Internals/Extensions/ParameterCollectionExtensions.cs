/*
 * Turns parameter values into a stored form for one language and back, and builds value
 * collections from parameter definitions. Storing wraps a value with its language id, resolved
 * name and rendered text, and keeps a copy of text values whose text ids went through the language
 * server's GetLocalizableText. Restoring maps the ids back with GetServerTextId. Both directions
 * rely on the two clone helpers, which copy text-bearing objects, pass every text id through a
 * converter and leave other objects shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.Parameter;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class ParameterCollectionExtensions
{
    /// <summary>
    /// A null parameter is ignored. An entry with the same name is removed first, so the new
    /// parameter takes its place instead of clashing with it.
    /// </summary>
    public static void AddOrReplace(this ParameterCollection parameters, ParameterBase parameter)
    {
        if (parameter is not null)
        {
            // if the item is contained, delete it
            if (parameters.Contains(parameter.Name))
            {
                parameters.RemoveNamedElement(parameter.Name);
            }

            parameters.Add(parameter);
        }
    }

    /// <summary>
    /// Builds a new value whose LocalizableText and Parameter text ids pass through convertTextId.
    /// When the source has nested values, they are copied too: nested text values are cloned
    /// recursively with the same converter, and every other element stays the same object as in the
    /// source. A null array leaves the clone's ParameterValues unset.
    /// </summary>
    public static RemParameterValue CloneStoreableParameterValue(this RemLocalizableTextParameterValue localizableTextParameterValue, Func<string, string> convertTextId)
    {
        var clone = new RemLocalizableTextParameterValue
        {
            LocalizableText = convertTextId(localizableTextParameterValue.LocalizableText),
            Parameter = CloneStoreableParameter(localizableTextParameterValue.Parameter, convertTextId)
        };
        if (localizableTextParameterValue.ParameterValues == null)
        {
            return clone;
        }

        // Array.Clone copies only references, so the loop below must replace each text element
        // with its own clone.
        clone.ParameterValues = (RemParameterValue[])localizableTextParameterValue.ParameterValues.Clone();
        for (var i = 0; i < localizableTextParameterValue.ParameterValues.Length; i++)
        {
            var clonedValue = localizableTextParameterValue.ParameterValues[i];
            if (clonedValue is RemLocalizableTextParameterValue textParameterValue)
            {
                clonedValue = CloneStoreableParameterValue(textParameterValue, convertTextId);
            }

            clone.ParameterValues[i] = clonedValue;
        }

        return clone;
    }

    /// <summary>
    /// Only localizable text parameters are copied, with LocalizableText and LocalizableName
    /// converted. Any other parameter is returned as the same instance.
    /// </summary>
    public static IParameter CloneStoreableParameter(this IParameter parameter, Func<string, string> convertTextId)
    {
        if (parameter is ILocalizableTextParameter localizableTextParameter)
        {
            var clone = new RemLocalizableTextParameter
            {
                Name = localizableTextParameter.Name,
                Comment = localizableTextParameter.Comment,
                Index = localizableTextParameter.Index,
                LocalizableText = convertTextId(localizableTextParameter.LocalizableText),
                LocalizableName = convertTextId(localizableTextParameter.LocalizableName),
                Storable = localizableTextParameter.Storable
            };
            return clone;
        }

        return parameter;
    }

    /// <summary>
    /// Builds the stored form for one language id. The name is looked up as text fragments and
    /// formatted with that culture. Text values also get a converted copy and their rendered text.
    /// For any other value, ParameterValue stays the original object and LocalizedText stays unset.
    /// </summary>
    public static async Task<RemLocalizedTextParameterValue> ToStoreableParameterValueAsync(this RemParameterValue parameterValue, int lcid, ILocalizationValuesService valueService, ILanguageServer? languageServer)
    {
        var storedParameter = new RemLocalizedTextParameterValue { ParameterValue = parameterValue, Lcid = lcid };
        IFormatProvider formatProvider = RaldeRenCultureInfo.GetCultureInfo(lcid);
        // Handle Parameter name
        if (!string.IsNullOrEmpty(parameterValue.LocalizableName))
        {
            var languageTexts = await valueService.GetLocalizedTextFragmentsAsync(lcid, parameterValue.LocalizableName).ConfigureAwait(false);
            storedParameter.LocalizedName = TextFormatter.GetText(languageTexts.ToArray(), null, formatProvider);
        }

        // Handle Parameter Value
        if (parameterValue is RemLocalizableTextParameterValue textParameterValue)
        {
            // Text ids go through the language server when there is one. With no server, or a null
            // result, the id is kept unchanged.
            storedParameter.ParameterValue = CloneStoreableParameterValue(textParameterValue, text => languageServer?.GetLocalizableText(text) ?? text);
            var formattableValue = await TextFormatter.ToFormattableParameterValueAsync(textParameterValue, valueService, lcid);
            // The rendered text uses the service's format provider for this language, not the
            // culture used for the name above.
            storedParameter.LocalizedText = formattableValue.ToString(null, valueService.GetFormatProvider(lcid));
        }

        return storedParameter;
    }

    /// <summary>
    /// Reverses the stored form by mapping text ids back with GetServerTextId. A plain text value
    /// is cloned. A stored wrapper around a text value is rebuilt with its language data copied and
    /// its inner value cloned. Anything else, including a wrapper around a non-text value, is
    /// returned unchanged.
    /// </summary>
    public static RemParameterValue FromStoreableParameterValue(this RemParameterValue parameterValue, ILanguageServer? languageServer)
    {
        switch (parameterValue)
        {
            case RemLocalizableTextParameterValue textParameterValue:
                return CloneStoreableParameterValue(textParameterValue, text => languageServer?.GetServerTextId(text) ?? text);

            case RemLocalizedTextParameterValue storedParameterValue when storedParameterValue.ParameterValue is RemLocalizableTextParameterValue value:
                return new RemLocalizedTextParameterValue
                {
                    Lcid = storedParameterValue.Lcid,
                    LocalizedName = storedParameterValue.LocalizedName,
                    LocalizedText = storedParameterValue.LocalizedText,
                    ParameterValue = CloneStoreableParameterValue(value, text => languageServer?.GetServerTextId(text) ?? text)
                };
        }

        return parameterValue;
    }

    /// <summary>
    /// Starts from the given values, then adds an initialized default for each definition that no
    /// given value covers. A value covers a definition when it has an Index equal to the
    /// definition's Index, or the same Name. For example, a given value with Index 2 covers a
    /// definition with Index 2 even when the names differ.
    /// </summary>
    public static async Task<RemParameterValueCollection> ToParameterValueCollectionAsync(this IEnumerable<IParameter> parameters, RemParameterValue[] givenParameters, ILocalizationValuesService localizationValuesService, int lcid)
    {
        var parameterValues = new RemParameterValueCollection(localizationValuesService);
        if (!givenParameters.IsNullOrEmpty())
        {
            foreach (var paramValue in givenParameters)
            {
                parameterValues.AddOrUpdate(paramValue);
            }
        }

        if (parameters == null)
        {
            return parameterValues;
        }

        foreach (var parameter in parameters)
        {
            // SingleOrDefault throws if two values match one definition, for example one by Index
            // and another by Name.
            if (parameterValues.SingleOrDefault(param => (param.Parameter.Index.HasValue && param.Parameter.Index.Equals(parameter.Index)) || param.Parameter.Name == parameter.Name) == null)
            {
                var value = parameter.CreateParameterValue(localizationValuesService);
                if (value is not null)
                {
                    await value.InitializeAsync(localizationValuesService, lcid).ConfigureAwait(false);
                    parameterValues.AddOrUpdate(value);
                }
            }
        }

        return parameterValues;
    }

    public static async Task<RemParameterValue[]> ToRemParameterValuesAsync(this IEnumerable<IParameter> parameters, 
        ILocalizationValuesService localizationValuesService, params (string, object)[] givenData)
    {
        var parameterValues = new RemParameterValueCollection(localizationValuesService);
        await parameterValues.InitializeAsync(parameters.ToArray(), givenData).ConfigureAwait(false);
        return parameterValues.ToArray();
    }

    /// <summary>
    /// Select is deferred, so each enumeration creates fresh values without a localization service,
    /// and null results are passed through.
    /// </summary>
    public static IEnumerable<RemParameterValue> GetParameterValues(this IEnumerable<IParameter> parameters)
    {
        return (parameters.Select(item => item.CreateParameterValue(null))) ;
    }
}
