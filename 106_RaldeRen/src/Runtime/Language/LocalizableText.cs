/*
 * Holds a text key together with a named parameter collection and renders them into a localized
 * string through a localization values service. Instances come only from the two factory methods,
 * which return null for keys that IsLocalizableTextKey rejects. GetTextAsync asks the service for
 * the text fragments and the format provider of a language id. It then converts the parameter
 * values and lets TextFormatter join everything into the final string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Parameter;
using System.Linq;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime;

namespace RaldeRen.Runtime.Language
{
    public class LocalizableText
    {
        private readonly ILocalizationValuesService locValService;

        private LocalizableText(ILocalizationValuesService locValService, string fullTextKey)
        {
            this.locValService = locValService;
            this.ParameterValues = new RemParameterValueCollection(locValService);
            this.FullTextKey = fullTextKey;
        }

        public static LocalizableText Create(ILocalizationValuesService locValService, string textKey, IEnumerable<RemParameterValue> parameterValues)
        {
            // A null key, or one that IsLocalizableTextKey rejects, gives null instead of
            // throwing, so callers must check the result.
            if (textKey == null || !textKey.IsLocalizableTextKey())
            {
                return null;
            }

            var locText = new LocalizableText(locValService, textKey);
            locText.ParameterValues.AddOrUpdateRange(parameterValues);
            return locText;
        }

        public static async Task<LocalizableText> CreateAsync(ILocalizationValuesService locValService, string textKey, params (string name, object value)[] parameters)
        {
            if (textKey == null || !textKey.IsLocalizableTextKey())
            {
                return null;
            }
            var locText = new LocalizableText(locValService, textKey);
            // The service's parameter values for the key are loaded first and the caller's tuples
            // are applied afterward, so for equal names the caller's values are the ones that end
            // up set.
            if (locValService != null)
            {
                locText.ParameterValues.AddOrUpdateRange(await locValService.GetTextParameterValuesAsync(textKey).ConfigureAwait(false));
            }

            await locText.ParameterValues.AddOrUpdateAsync(parameters).ConfigureAwait(false);

            return locText;
        }

        public string FullTextKey { get; }

        private IEnumerable<RemParameter> Parameters => from pv in this.ParameterValues select pv.Parameter as RemParameter;

        public RemParameterValueCollection ParameterValues { get; }

        public async Task<string> GetTextAsync(int lcid = 0)
        {
            var textFragments = await locValService.GetLocalizedTextFragmentsAsync(lcid, this.FullTextKey).ConfigureAwait(false);

            var fp = locValService.GetFormatProvider(lcid);

            var ptv = await TextFormatter.ToFormattableParameterValuesAsync(this.ParameterValues, locValService, lcid).ConfigureAwait(false);

            // Only the two-character sequences backslash-n and backslash-t are turned into a
            // newline and a tab. A null result from GetText stays null.
            var text = TextFormatter.GetText(textFragments, ptv, fp, 0)?.Replace("\\n", "\n").Replace("\\t", "\t");
            return text;
        }
    }
}
