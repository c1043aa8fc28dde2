using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.FormatingText
{
	/// <summary>
	/// Contains localized and formatted parameter values.
	/// </summary>
	public class FormattableParameterValueCollection : ParameterValueEnumerableBase<IFormattableParameterValue, LocalizableText>
	{
		private readonly ILocalizationValuesService valuesService;

		private int lcid;
		
		/// <summary>
		/// Starts an async create of <see cref="FormattableParameterValueCollection"/> from parameter enumeration.
		/// </summary>
		/// <remarks>
		/// This method uses parameter stubs with all properties at default values to create a value collection.<br/>
		/// Use the method providing explicitly existing <see cref="RemParameterValue"/> elements if possible.
		/// </remarks>
		public static async Task<FormattableParameterValueCollection> CreateAsync(IParameter[] parameters, ILocalizationValuesService localizationValuesService, int currentLcid)
		{
			// All parameter values are created and initialized in parallel for the given LCID.
			var remParams = await Task.WhenAll(parameters.Select(
				async itm =>
				{
					var remParameterValue = itm.CreateParameterValue(localizationValuesService);
					await remParameterValue.InitializeAsync(localizationValuesService, currentLcid).ConfigureAwait(false);
					return remParameterValue;
				})).ConfigureAwait(false);

			var formattableParameterValueCollection = new FormattableParameterValueCollection(localizationValuesService, currentLcid);
            await formattableParameterValueCollection.InitialiseAsync(remParams).ConfigureAwait(false);
			return formattableParameterValueCollection;
		}

		/// <summary>
		/// Starts an async create of <see cref="FormattableParameterValueCollection"/> from parameter enumeration
		/// </summary>
		public static async Task<FormattableParameterValueCollection> CreateAsync(RemParameterValue[] remParameterValues, ILocalizationValuesService localizationValuesService, int currentLcid)
		{
			var formattableParameterValueCollection = new FormattableParameterValueCollection(localizationValuesService, currentLcid);
			await formattableParameterValueCollection.InitialiseAsync(remParameterValues).ConfigureAwait(false);
			return formattableParameterValueCollection;
		}

		private async Task InitialiseAsync(RemParameterValue[] remParameterValues)
		{
			var formattableParameterValues = await TextFormatter.ToFormattableParameterValuesAsync(remParameterValues, valuesService, lcid).ConfigureAwait(false);
			foreach (var formattableParameterValue in formattableParameterValues)
			{
				// TryAdd keeps the first value for a name and silently drops later duplicates.
				ParameterValues.TryAdd(formattableParameterValue.ParameterValue.Name, formattableParameterValue);
			}
		}

		/// <summary>
		/// Formats the parameters according to the language singular global setting.
		/// </summary>
		/// <remarks>
		/// This method evaluates language dependent parameter types depending on the RaldeRen global setting.
		/// </remarks>
		public async Task<string> FormatToTextAsync(string textKey)
		{
			// The text is fetched anew for the stored LCID on every call.
			var currentLcidTextSegments = await this.valuesService.GetLocalizedTextFragmentsAsync(lcid, textKey).ConfigureAwait(false);
			var formattedText = TextFormatter.GetText(currentLcidTextSegments, this, valuesService.GetFormatProvider(lcid));

			return formattedText;
		}

		/// <summary>
		/// Formats the given text segments to a text
		/// </summary>
		public string FormatToText(TextSegment[] textSegments)
		{
			var formattedText = TextFormatter.GetText(textSegments, this, valuesService.GetFormatProvider(lcid));

			return formattedText;
		}

		private FormattableParameterValueCollection(ILocalizationValuesService valuesService, int lcid)
		{
			this.valuesService = valuesService;
			this.lcid = lcid;
		}

		/// <summary>
		/// Update and change the localized values due to a language change.
		/// </summary>
		/// <remarks>
		/// This method tries to re-read all parameters and format values depending on current language setting .<br/>
		/// This method should be called when the implementing hosting object recognizes a language change.
		/// </remarks>
		public Task LanguageChangedAsync(int newLcid, Func<string, Task<TextSegment[]>> getLocalizedTextFragmentsAsyncFunc = null)
		{
			// The stored lcid and the parameter values change language;
			// getLocalizedTextFragmentsAsyncFunc is not used.
			this.lcid = newLcid;
			return Task.WhenAll(this.ParameterValues.Values.Select(pV => pV.ChangeLanguageAsync(newLcid)));
		}

		/// <exclude/>
		protected override async Task<bool> OnTrySetParameterValueAsync(IFormattableParameterValue parameterValue, object value)
		{
			var isValueInit = RemParameterValueCollection.IsWritableParameterValue(parameterValue.ParameterValue.Parameter);
			// Only writable parameters accept a value; the others report false without any change.
			if (isValueInit)
			{
				await parameterValue.ParameterValue.InitializeAsync(valuesService, lcid, value).ConfigureAwait(false);
				// Re-formats the value in the current language right after it is written.
				await parameterValue.ChangeLanguageAsync(lcid).ConfigureAwait(false);
				return true;
			}

			return false;
		}
		/// <summary>
		/// Updates parameter for a localized text.
		/// </summary>
		protected override async Task<bool> OnTrySetTextParameterAsync(IFormattableParameterValue parameterValue, LocalizableText value)
		{
			if (parameterValue.ParameterValue is RemLocalizableTextParameterValue locParam)
			{
				// The text key and its nested parameter values are replaced together before the
				// text is re-formatted.
				locParam.LocalizableText = value.FullTextKey;
				locParam.ParameterValues = value.ParameterValues.ToArray();
				await parameterValue.ChangeLanguageAsync(lcid).ConfigureAwait(false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the parameter with name == "param1"
		/// </summary>
		public IFormattableParameterValue GetParam1()
		{
			TryGetParameter(ParameterConstants.PARAM1, out var remValue);
			return remValue;
		}

		/// <summary>
		/// Gets formatted value of 'param1'
		/// </summary>
		/// <remarks>
		/// This include <see cref="CultureInfo"/> dependend formatting
		/// </remarks>
		public string GetParam1Value()
		{
			return GetParam1()?.ToString(null, valuesService.GetFormatProvider(lcid));
		}

		/// <summary>
		/// Gets the original parameter source of 'param1'.<br/>
		/// </summary>
		/// <remarks>
		/// This may be a variable name or an index
		/// </remarks>
		public string GetParam1Source()
		{
			return GetParam1()?.ParameterValue?.GetValue()?.ToString();
		}

		/// <summary>
		/// Gets param2 value.
		/// </summary>
		public int GetParam2Value()
		{
			TryGetParameter(ParameterConstants.PARAM2, out var remValue);
			// Returns 0 when param2 is missing or not a boxed int.
			return remValue?.ParameterValue?.GetValue() as int? ?? 0;
		}

		/// <summary>
		/// Gets the parameter with name == "text"
		/// </summary>
		public IFormattableParameterValue GetTextParameter()
		{
			TryGetParameter(ParameterConstants.TEXT, out var remValue);
			return remValue;
		}

		/// <summary>
		/// Gets formatted value of 'text'
		/// </summary>
		/// <remarks>
		/// This include <see cref="CultureInfo"/> dependend formatting
		/// </remarks>
		public string GetTextParameterValue()
		{
			return GetTextParameter()?.ToString(null, valuesService.GetFormatProvider(lcid));
		}

		/// <summary>
		/// Gets the original parameter source of 'text'.<br/>
		/// </summary>
		/// <remarks>
		/// This may be a variable name or an index
		/// </remarks>
		public string GetTextParameterSource()
		{
			// GetValue may be null, and the result is then null.
			return GetTextParameter()?.ParameterValue?.GetValue()?.ToString();
		}
	}
}
