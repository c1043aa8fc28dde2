using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.FormatingText
{
	/// <summary>
	/// Splits a text format into <see cref="TextSegment"/>s and writes the text with its parameter values.
	/// </summary>
	/// <remarks>
	/// A text format is the attached parameter skeleton (see <see cref="Mdb.TextFormatterExtensions.ToAttachedParameterSkeleton{TP}"/>):
	/// plain text with parameters between two '@', "\@" for a literal '@'.<br/>
	/// "@3n8.3@" is the third parameter (index 2) with the format "n8.3";
	/// "@Name@", "@Name:format@" and "@Name.Property:format@" refer to a parameter by name.
	/// </remarks>
	public static class TextFormatter
	{
		private const char SegmentSeparator = '@';

		private const string EscapedSeparator = @"\@";

		/// <summary>
		/// Text written for a parameter reference the format itself gets wrong.
		/// </summary>
		private const string ErrorText = "<?>";

		/// <summary>
		/// Texts may hold texts as parameters; deeper levels are written as their text key.
		/// </summary>
		private const int MaxNestingLevel = 8;

		/// <summary>
		/// Splits the text format into segments, each holding the text before a parameter and that parameter.
		/// </summary>
		public static TextSegment[] GetStringFragments(this string textFormat)
		{
			if (textFormat == null)
			{
				return TextSegmentCollection.Empty;
			}

			var collection = new TextSegmentCollection();
			var escaped = textFormat.Replace(EscapedSeparator, "\0");
			string[] parts = escaped.Split(SegmentSeparator);
			// Without a closing '@' the whole text is plain text.
			if (parts.Length % 2 == 0)
			{
				collection.Add(TextSegment.Empty(textFormat.Replace(EscapedSeparator, SegmentSeparator.ToString())));
				return collection.ToArray();
			}

			for (int i = 0; i < parts.Length; i += 2)
			{
				string text = parts[i].Replace('\0', SegmentSeparator);
				if (i + 1 == parts.Length)
				{
					collection.Add(TextSegment.Empty(text));
					break;
				}
				var segment = CreateParameterSegment(text, parts[i + 1].Replace('\0', SegmentSeparator));
				segment.Text = text;
				collection.Add(segment);
			}
			return collection.ToArray();
		}

		private static TextSegment CreateParameterSegment(string text, string reference)
		{
			if (reference.Length == 0)
			{
				return NamedTextSegment.Error;
			}
			int digits = 0;
			while (digits < reference.Length && char.IsDigit(reference[digits]))
			{
				digits++;
			}
			if (digits == 0)
			{
				return new NamedTextSegment(reference);
			}
			// Parameter numbers start at 1.
			if (!int.TryParse(reference.Substring(0, digits), NumberStyles.None, CultureInfo.InvariantCulture, out int number) || number < 1)
			{
				return IndexedTextSegment.Error(text, number - 1);
			}
			return new IndexedTextSegment
			{
				ParameterIndex = number - 1,
				ParameterFormat = digits < reference.Length ? reference.Substring(digits) : null,
			};
		}

		/// <summary>
		/// The segments of a text that could not be found: the key alone, as plain text.
		/// </summary>
		public static TextSegment[] GetSegmentErrorCollection(string textKey)
		{
			return new TextSegmentCollection(textKey).ToArray();
		}

		/// <summary>
		/// Writes the segments' texts, each followed by the value of its parameter formatted by the parameter's format.
		/// A parameter without a value is left out.
		/// </summary>
		public static string GetText(this IEnumerable<TextSegment> segments, IEnumerable<IFormattableParameterValue> parameterValues, IFormatProvider formatProvider, int nestingLevel = 0)
		{
			if (segments == null)
			{
				return null;
			}
			var values = parameterValues?.Where(value => value != null).ToArray() ?? new IFormattableParameterValue[0];
			var text = new StringBuilder();
			foreach (var segment in segments)
			{
				text.Append(segment.Text);
				switch (segment.ParameterType)
				{
					case TextSegmentParameterType.ParameterName:
					case TextSegmentParameterType.ParameterIndex:
						var value = values.FirstOrDefault(v => v.BelongsTo(segment));
						if (value == null)
						{
							break;
						}
						if (segment is NamedTextSegment named && !string.IsNullOrEmpty(named.ParameterPropertyName))
						{
							text.Append(value.GetPropertyString(named.ParameterPropertyName, segment.ParameterFormat, formatProvider));
						}
						else if (value is FormattableTextParameterValue textValue)
						{
							text.Append(textValue.ToString(segment.ParameterFormat, formatProvider, nestingLevel + 1));
						}
						else
						{
							text.Append(value.ToString(segment.ParameterFormat, formatProvider));
						}
						break;
					case TextSegmentParameterType.ErrorMissingParameter:
					case TextSegmentParameterType.ErrorParameterIndex:
						text.Append(ErrorText);
						break;
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Whether the parameter is the one the named segment refers to.
		/// </summary>
		public static bool BelongsTo(IParameter parameter, NamedTextSegment segment)
		{
			if (parameter == null || segment == null || segment.ParameterName == null)
			{
				return false;
			}
			return parameter.Name == segment.ParameterName;
		}

		/// <summary>
		/// Makes the parameter values formattable; texts among them get their localized text for <paramref name="lcid"/>.
		/// </summary>
		public static async Task<IFormattableParameterValue[]> ToFormattableParameterValuesAsync(this IEnumerable<RemParameterValue> parameterValues, ILocalizationValuesService localizationValuesService, int lcid = 0)
		{
			if (parameterValues == null)
			{
				return new IFormattableParameterValue[0];
			}
			return await Task.WhenAll(parameterValues.Where(pv => pv != null).Select(pv => ToFormattableParameterValueAsync(pv, localizationValuesService, lcid))).ConfigureAwait(false);
		}

		/// <summary>
		/// Makes a parameter value formattable; a text gets its localized text for <paramref name="lcid"/>.
		/// </summary>
		public static async Task<IFormattableParameterValue> ToFormattableParameterValueAsync(RemParameterValue parameterValue, ILocalizationValuesService localizationValuesService, int lcid)
		{
			if (parameterValue is RemLocalizableTextParameterValue)
			{
				var textValue = new FormattableTextParameterValue(parameterValue, localizationValuesService);
				await textValue.ChangeLanguageAsync(lcid).ConfigureAwait(false);
				return textValue;
			}
			return new FormattableParameterValue(parameterValue);
		}

		/// <summary>
		/// A parameter value written by its own formatting.
		/// </summary>
		private class FormattableParameterValue : IFormattableParameterValue
		{
			public FormattableParameterValue(RemParameterValue parameterValue)
			{
				ParameterValue = parameterValue;
			}

			public RemParameterValue ParameterValue { get; }

			public bool BelongsTo(TextSegment segment)
			{
				switch (segment)
				{
					case IndexedTextSegment indexed:
						return ParameterValue.Parameter?.Index == indexed.ParameterIndex;
					case NamedTextSegment named:
						return TextFormatter.BelongsTo(ParameterValue.Parameter, named);
					default:
						return false;
				}
			}

			public virtual Task ChangeLanguageAsync(int lcid, Func<string, Task<TextSegment[]>> getLocalizedTextFragmentsAsyncFunc = null)
			{
				return Task.CompletedTask;
			}

			public string GetPropertyString(string propertyName, string parameterFormat, IFormatProvider formatProvider)
			{
				var property = ParameterValue.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (property == null || property.GetIndexParameters().Length != 0)
				{
					return ErrorText;
				}
				var value = property.GetValue(ParameterValue);
				return value is DateTime dateTime
					? ParameterValueFormatter.FormatParameter(dateTime, parameterFormat, formatProvider)
					: ParameterValueFormatter.FormatParameter(value, parameterFormat, formatProvider);
			}

			public virtual string ToString(string format, IFormatProvider formatProvider)
			{
				switch (ParameterValue)
				{
					case IFormattable formattable:
						return formattable.ToString(format, formatProvider);
					case RemLocalizedTextParameterValue localized:
						return localized.LocalizedText;
					default:
						return ParameterValueFormatter.FormatParameter(ParameterValue.GetValue(), format, formatProvider);
				}
			}

			public override string ToString()
			{
				return ToString(null, null);
			}
		}

		/// <summary>
		/// A text as a parameter value: its localized segments with its own parameter values.
		/// </summary>
		private class FormattableTextParameterValue : FormattableParameterValue
		{
			private readonly ILocalizationValuesService localizationValuesService;

			private TextSegment[] segments;

			private IFormattableParameterValue[] parameterValues;

			public FormattableTextParameterValue(RemParameterValue parameterValue, ILocalizationValuesService localizationValuesService)
				: base(parameterValue)
			{
				this.localizationValuesService = localizationValuesService;
			}

			private string TextKey => ((RemLocalizableTextParameterValue)ParameterValue).LocalizableText;

			public override async Task ChangeLanguageAsync(int lcid, Func<string, Task<TextSegment[]>> getLocalizedTextFragmentsAsyncFunc = null)
			{
				string key = TextKey;
				segments = null;
				if (key != null)
				{
					if (getLocalizedTextFragmentsAsyncFunc != null)
					{
						segments = await getLocalizedTextFragmentsAsyncFunc(key).ConfigureAwait(false);
					}
					else if (localizationValuesService != null)
					{
						segments = await localizationValuesService.GetLocalizedTextFragmentsAsync(lcid, key).ConfigureAwait(false);
					}
				}
				parameterValues = await ((RemLocalizableTextParameterValue)ParameterValue).ParameterValues.ToFormattableParameterValuesAsync(localizationValuesService, lcid).ConfigureAwait(false);
				foreach (var value in parameterValues)
				{
					await value.ChangeLanguageAsync(lcid, getLocalizedTextFragmentsAsyncFunc).ConfigureAwait(false);
				}
			}

			public override string ToString(string format, IFormatProvider formatProvider)
			{
				return ToString(format, formatProvider, 1);
			}

			public string ToString(string format, IFormatProvider formatProvider, int nestingLevel)
			{
				if (segments == null || nestingLevel > MaxNestingLevel)
				{
					return TextKey;
				}
				return segments.GetText(parameterValues, formatProvider, nestingLevel);
			}
		}
	}
}
