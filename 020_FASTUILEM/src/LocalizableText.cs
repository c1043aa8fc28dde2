/*
 * Builds a localizable text key together with its parameter values. The values are first loaded
 * from the localization service and then overlaid with values the caller supplies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.RemoteService;
using RaldeRen.Runtime;

namespace FAST.UI.LEM
{
    public class LocalizableText
    {
        /// <summary>
        /// Private, so instances come only from CreateAsync, which fills the parameter builder.
        /// </summary>
        private LocalizableText(ILocalizationValuesService locValService, string fullTextKey)
        {
            this.ParameterValues = new RemParameterValueBuilder(locValService);
            this.FullTextKey = fullTextKey;
        }

        /// <summary>
        /// Creates a localizable text with initial parameter values from textKey
        /// </summary>
        /// <param name="locValService">A configured ILocalizationValuesService</param>
        /// <param name="textKey">The key of the localizable text an initialising parameters </param>
        /// <param name="parameters">Optional additional parameters</param>
        public static async Task<LocalizableText> CreateAsync(ILocalizationValuesService locValService, string textKey, params (string name, object value)[] parameters)
        {
            var localizableText = new LocalizableText(locValService, textKey);

            // With a null service no stored defaults are loaded, and only the caller's parameters
            // are applied.
            if (locValService != null)
            {
                var textParameterValues = await locValService.GetTextParameterValuesAsync(textKey).ConfigureAwait(false);
                localizableText.ParameterValues.AddOrUpdateRange(textParameterValues);
            }
            // Caller parameters are applied after the stored defaults have been loaded.
            await localizableText.ParameterValues.AddOrUpdateValuesAsync(parameters).ConfigureAwait(false);
            return localizableText;
        }

        public string FullTextKey { get; }
        /// <summary>
        /// Projects each parameter value to its parameter as a RemParameter; an entry of any other
        /// type yields null.
        /// </summary>
        private IEnumerable<RemParameter> Parameters => ParameterValues.Select(pv => pv.Parameter as RemParameter);
        public RemParameterValueBuilder ParameterValues { get; }
    }
}
