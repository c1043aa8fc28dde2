using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using RaldeRen.CFInteroperability;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Language;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Mdb
{
	/// <summary>
	/// Extension methods containing the MDB skeleton analysis logic.
	/// </summary>
	public static class TextFormatterExtensions
	{
		private const char SegmentSeparatorAsChar = '@';

		private const string SegmentSeparatorAsString = @"@";

		private const char SegmentValueSeparatorAsChar = ';';

		private const string EscapedSegmentReplacementAsString = @"\#";

		private const string EscapedSegmentSeparatorAsString = @"\@";

        /// <summary>
        /// Splits a semicolon-separated list into variable names; null or empty input gives null
        /// rather than an empty array, so callers must check for null.
        /// </summary>
        public static string[] ToVariableNames(this string parameters)
        {
            if (string.IsNullOrEmpty(parameters))
            {
                return null;
            }

            return parameters.Split(SegmentValueSeparatorAsChar);
        }

        /// <exclude/>
        public static bool ValidateMdbSkeleton(this string mdbTextFormat, string localizableTextKey)
		{
			// A key identical to the format means no skeleton was supplied, so this is treated as
			// invalid.
			if (mdbTextFormat == null || localizableTextKey == null || localizableTextKey == mdbTextFormat)
			{
				return false;
			}
			// Only keys starting with "@" or "$" count as MDB keys.
			if (!localizableTextKey.StartsWith(SegmentSeparatorAsString) && !localizableTextKey.StartsWith("$"))
			{
				return false;
			}

			return true;
		}

		/// <exclude/>
		public static (string format, TP[] parameters) GetTextInfoFromMdbSkeleton<TP>(this string textSkeleton, string[] variableNames, string parentObjectParameterValue = null, Func<ParameterType, string, string, TP> createParameterFactoryFunc = null)
			where TP : class, IParameter
		{
			// Materialized once because the segments are read twice, for the parameter mapping and
			// for rebuilding the skeleton.
			var currentFormatSegments = textSkeleton.GetTextFragmentInfos().ToArray();
			// Duplicates are removed by name, so two segments using the same number yield one
			// parameter, and the first one wins.
			var parameters = currentFormatSegments.FromMdbToParameters(variableNames, parentObjectParameterValue, createParameterFactoryFunc).SetMdbParameterNamesToIndex(createParameterFactoryFunc).Distinct(new ParameterComparer<TP>()).ToArray();
			return (currentFormatSegments.ToAttachedParameterSkeleton(parameters), parameters);
		}
		
		/// <exclude/>
		[Obsolete("Use GetTextInfoFromMdbSkeleton", true)]
		public static IParameter[] GetRemParametersFromMdbSkeleton(this string textSkeleton, string[] variableNames, string parentObjectParameterValue = null)
		{
			return textSkeleton.GetTextInfoFromMdbSkeleton(variableNames, parentObjectParameterValue, CreateRemParameter).parameters.Cast<IParameter>().ToArray();
		}

		/// <exclude/>
		[Obsolete("Use GetTextInfoFromMdbSkeleton", true)]
		public static IEnumerable<IParameter> GetParametersFromMdbSkeleton(this string textSkeleton, string[] variableNames, Func<ParameterType, string, string, IParameter> createParameterFactoryFunc, string parentObjectParameterValue = null)
		{
			return textSkeleton.GetTextInfoFromMdbSkeleton(variableNames, parentObjectParameterValue, createParameterFactoryFunc).parameters;
		}

		/// <exclude/>
		public static IEnumerable<TextFragmentInfo> GetTextFragmentInfos(this string textSkeleton)
		{
			// null provided -> return empty and exit
			if (textSkeleton == null)
			{
				yield break;
			}

			// return single empty fragment on empty text
			if (textSkeleton == string.Empty)
			{
				yield return new TextFragmentInfo
				{
					Fragment = textSkeleton
				};
				yield break;
			}

			// Escape the escaped separator in order to not consider it as segment separator (we unescape later on when building segments)
			// after escaping the number of separators is even, if we have more odd number of separators we know, that the user didn't provide all!
			var escaped = textSkeleton.Replace(EscapedSegmentSeparatorAsString, EscapedSegmentReplacementAsString);
			// After the escape is replaced, each real "@" should have a partner; an odd count
			// means an unclosed parameter, and the whole text is returned as one plain fragment.
			if (escaped.Count(ch => ch == SegmentSeparatorAsChar) % 2 == 1)
			{
				yield return new TextFragmentInfo
				{
					Fragment = textSkeleton
				};
				yield break;
			}
			// now do the split
			string[] textFragments = escaped.Split(SegmentSeparatorAsChar);
			// no parameter separators found - plain text ... quick separation
			if (textFragments.Length <= 2)
			{
				yield return new TextFragmentInfo
				{
					Fragment = textSkeleton
				};
				yield break;
			}

			// The split alternates text and parameter: even indexes are text and odd indexes are
			// parameters, e.g. "a@1n@b" gives "a", "1n", "b".
			var moduloIndicatingParameterInfo = 2;
			var info = new TextFragmentInfo();

			// iterate through separated elements and create segments
			for (var i = 0; i < textFragments.Length; ++i)
			{
				var fragment = textFragments[i];
				// if i is odd: we should have a parameter (variable format) if (i % 2 = 1)
				if (i % moduloIndicatingParameterInfo == 1)
				{
					// check if fragment is a number, if so assume that this parameter is a variable -> readout number as lead text
					int parameterNumberRead = 0;
					var leadingDigits = fragment;
					// Counts the leading digits only; the loop body is empty on purpose.
					for (int idx = 0; idx < leadingDigits.Length && char.IsDigit(leadingDigits[idx]); ++idx, ++parameterNumberRead)
					{
					}
					//readout possible leading number
					info.ParameterName = parameterNumberRead == 0 && fragment.Length > 1 ? fragment.Substring(1) : fragment;
					// if there are digits -> let's check if there are further characters following those digits
					if (parameterNumberRead > 0 && fragment.Length > parameterNumberRead && ParseHelper.Int32TryParse(fragment.Substring(0, parameterNumberRead), out var parameterIndex))
					{
						// if so: assume, the first character specifies the parameter format and the remaining string is the parameter source
						info.ParameterNumber = parameterIndex;
						info.ParameterFormat = fragment[parameterNumberRead];
						if (fragment.Length > parameterNumberRead + 1)
						{
							info.ParameterSource = fragment.Substring(parameterNumberRead + 1);
						}
					}
					else
					{
						// just format alone. Assume characters belong to format
						if (fragment.Length == 0)
						{
							info.ParameterFormat = default;
							info.ParameterSource = string.Empty;
						}
						else
						{
							info.ParameterFormat = fragment[0];
							info.ParameterSource = fragment.Substring(1);
						}
					}
					// give back info and reset for next use
					yield return info;
					// A parameter closes its fragment, so the preceding text and this parameter
					// travel together in one info object.
					info = new TextFragmentInfo();
				}
				else
				{
					// actual text provided
					info.Fragment = fragment ?? string.Empty;
				}
			}
			// leftover info text
			yield return info;
		}

		internal static IEnumerable<IParameter> FromMdbToParameters(this IEnumerable<TextFragmentInfo> textFragmentInfos, string[] variableNames, string parentObjectParameterValue, Func<ParameterType, string, string, IParameter> createParameterFactoryFunc = null)
		{
			foreach (var segment in textFragmentInfos)
			{
				// check to which variable we should map
				if (variableNames != null && segment.ParameterNumber != null)
				{
					// Parameter numbers are 1-based; a number beyond the list leaves
					// ParameterVariable unset, and zero would fail with an index of -1.
					if (variableNames.Length >= segment.ParameterNumber.Value)
					{
						segment.ParameterVariable = variableNames[segment.ParameterNumber.Value - 1];
					}
				}

				switch (segment.FormatType)
				{
					case ParameterFormatType.LocalizableText:
						segment.ParameterType = ParameterType.ILocalizableTextParameter;
						break;
					// A numbered "l" is a variable value, while an unnumbered "l" means the
					// current date and time.
					case ParameterFormatType.VariableOrDateTime:
						if (segment.ParameterNumber != null)
						{
							segment.ParameterType = ParameterType.IVariableParameter;
						}
						else
						{
							segment.ParameterType = ParameterType.ISystemTimeParameter;
							segment.ParameterName = "DateAndTime";
						}
						break;
					case ParameterFormatType.LocalizableTextReference:
						segment.ParameterType = ParameterType.ILocalizableTextParameter;
						// An unnumbered "j" refers to the parent object's text, which is taken
						// from parentObjectParameterValue.
						if (segment.ParameterNumber == null)
						{
							segment.ParameterName = "ParentObject";
							segment.ParameterSource = parentObjectParameterValue;
						}
						break;
					case ParameterFormatType.LocalizableEnumeration:
						segment.ParameterType = ParameterType.ILocalizableEnumerationParameter;
						break;
					default:
						// Unknown formats without a number are not parameters and are skipped;
						// with a number they become variable or fixed values.
						if (segment.ParameterNumber == null)
						{
							continue;
						}
						segment.ParameterType = !string.IsNullOrEmpty(segment.ParameterVariable)
							? ParameterType.IVariableParameter
							: ParameterType.IFixedValueParameter;
						break;
				}
				var parameter = (createParameterFactoryFunc ?? TextFormatterExtensions.CreateRemParameter)(segment.ParameterType, segment.ParameterSource, segment.ParameterVariable);
				parameter.Storable = true;

				if (segment.ParameterNumber != null)
				{
					// Index is zero-based, e.g. "@3n@" gives Index 2.
					parameter.Index = segment.ParameterNumber.Value - 1;
				}

				static bool CheckPreconditions(TextFragmentInfo textFragmentInfo)
				{
					// enumeration parameter is index reference. Most have to be filed via name reference
					if (textFragmentInfo.FormatType == ParameterFormatType.LocalizableEnumeration)
					{
						return false;
					}
					return true;
				}

				// provided parameter
				if (segment.ParameterNumber != null && CheckPreconditions(segment))
				{
					parameter.Name = segment.ParameterNumber.Value.ToString();
					yield return parameter;
				}
				else if (!string.IsNullOrEmpty(segment.ParameterName))
				{
					parameter.Name = segment.ParameterName;
					yield return parameter;
				}
				else
				{
					// A segment with neither a number nor a name yields no parameter; this only
					// stops in an attached debugger.
					Debugger.Break();
				}
			}
		}

		/// <summary>
		/// Creates the attached parameter skeleton.
		/// </summary>
		/// <typeparam name="TP">The type of the parameters.</typeparam>
		/// <param name="currentFormatSegments">The current format segments.</param>
		/// <param name="parameters">The parameters.</param>
		/// <returns>The compressed parameter skeleton.</returns>
		public static string ToAttachedParameterSkeleton<TP>(this ICollection<TextFragmentInfo> currentFormatSegments, TP[] parameters)
			where TP : class, IParameter
		{
			if (currentFormatSegments == null || currentFormatSegments.Count == 0)
			{
				return null;
			}

			// A single plain-text segment is returned unchanged, so escaped "\@" sequences stay as
			// written.
			if (currentFormatSegments.Count == 1)
			{
				var singleTextSegment = currentFormatSegments.First();
				if (singleTextSegment != null)
				{
					if (singleTextSegment.IsPlainText)
					{
						// single segment is plain text 
						return singleTextSegment.Fragment;
					}
				}
			}

			var attachedSkelleton = new StringBuilder();
			foreach (var textSegment in currentFormatSegments)
			{
				attachedSkelleton.Append(textSegment.Fragment);
				// SingleOrDefault throws if more than one parameter matches a segment.
				var remParameter = parameters == null ? default : parameters.SingleOrDefault(p => p.BelongsTo(textSegment));
				if (remParameter == null)
				{
					if (!textSegment.IsPlainText)
					{
						// An unmatched parameter segment is written back by its number or name so
						// that the reference is kept.
						attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}@", textSegment.ParameterNumber?.ToString() ?? textSegment.ParameterName);
					}
					continue;
				}

				// localizable enumeration must be referenced by name (enumeration name)
				if (remParameter.Type == ParameterType.ILocalizableEnumerationParameter)
				{
					attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}@", remParameter.Name);
					continue;
				}

				// use current base implementation of attached skeleton to have compatibility with off
				if (remParameter.Index != null && remParameter.Name != "ParentObject" && remParameter.Name != "DateAndTime")
				{
					var paramNumber = remParameter.Index.Value + 1;
					if (textSegment.ParameterNumber != null && char.IsLetter(textSegment.ParameterFormat))
					{
						if (string.IsNullOrEmpty(textSegment.ParameterSource))
						{
							attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}{1}@", paramNumber,
								textSegment.ParameterFormat);
						}
						else
						{
							attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}{1}{2}@", paramNumber,
								textSegment.ParameterFormat, textSegment.ParameterSource);
						}
					}
					else
					{
						attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}@", paramNumber);
					}
				}
				else if (!string.IsNullOrEmpty(remParameter.Name))
				{
					if (remParameter.Type == ParameterType.ISystemTimeParameter && !string.IsNullOrEmpty(textSegment.ParameterSource))
					{
						// A date/time with a source is written as "@DateAndTime:<source>@".
						attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}:{1}@",
							remParameter.Name,
							textSegment.ParameterSource);

					}
					else if (char.IsLetter(textSegment.ParameterFormat) && !textSegment.IsTextParameter)
					{
						attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}:{1}@",
							remParameter.Name,
							textSegment.ParameterFormat);
					}
					else
					{
						attachedSkelleton.AppendFormat(CultureInfo.InvariantCulture, "@{0}@", remParameter.Name);
					}
				}
			}

			// Turns the escape replacement "\#" into "@"; this also converts any "\#" the user
			// literally typed.
			attachedSkelleton.Replace(EscapedSegmentReplacementAsString, SegmentSeparatorAsString);
			return attachedSkelleton.ToString();
		}

		/// <summary>
		/// Checks if a parameter belongs to a segment.
		/// </summary>
		/// <param name="parameter">The parameter to be checked.</param>
		/// <param name="segment">The segment whos belonging is checked to parameter.</param>
		public static bool BelongsTo(this IParameter parameter, TextFragmentInfo segment)
		{
			if (parameter == null || segment == null)
			{
				return false;
			}
			// A type mismatch never matches, so ParameterType must already be assigned to the
			// segment.
			if (parameter.Type != segment.ParameterType)
			{
				return false;
			}

			switch (parameter.Type)
			{
				case ParameterType.IFixedValueParameter:
				case ParameterType.IVariableParameter:
					// if segment has explicit index and parameter has, then check these
					if (segment.ParameterNumber != null && parameter.Index != null)
					{
						// Segment numbers are 1-based and Index is 0-based.
						return segment.ParameterNumber.Value == parameter.Index.Value + 1;
					}
					break;
				case ParameterType.ILocalizableTextParameter:
					if (!(parameter is ILocalizableTextParameter localParam))
					{
						break;
					}
					if (segment.FormatType == ParameterFormatType.LocalizableTextReference)
					{
						// MDB format for localizable text references is P#2.R2.M2SID500020R5004 (parameter index)
						// where the index references the parent object, e.g. a button text in a message
						if (segment.ParameterNumber != null && parameter.Index != null)
						{
							return segment.ParameterNumber.Value == parameter.Index.Value + 1;
						}
					}
					// Without a source, the match is by name; otherwise it is by text key.
					if (segment.ParameterSource == null)
					{
						return localParam.Name == segment.ParameterName;
					}

					return localParam.LocalizableText == segment.ParameterSource;
				case ParameterType.ILocalizableEnumerationParameter:
					var remTextParam = parameter as ILocalizableEnumerationParameter;
					if (remTextParam != null && segment.ParameterNumber != null && parameter.Index != null)
					{
						return segment.ParameterNumber.Value == parameter.Index.Value + 1 && segment.ParameterSource == remTextParam.TextGroupFullName;
					}
					break;
			}

			// Falls back to name equality whenever no type-specific rule has decided.
			return segment.ParameterName == parameter.Name;
		}

		/// <exclude/>
		public class TextFragmentInfo
		{
			private char parameterFormat;

			/// <summary>
			/// The text fragment.
			/// </summary>
			public string Fragment { get; set; }

			/// <summary>
			/// The number, if parameter is a number parameter.
			/// </summary>
			/// <example>
			/// 3 for @3a<br/>
			/// null for @aText
			/// </example>
			public int? ParameterNumber { get; set; }

			/// <summary>
			/// The format specifier.
			/// </summary>
			/// <remarks>
			/// May be combined with numeric parameter.<br/>
			/// @1aText<br/>
			/// @aText
			/// </remarks>
			public char ParameterFormat
			{
				get { return parameterFormat; }
				set
				{
					parameterFormat = value;
					// Setting the format also sets FormatType, using the lower-cased letter, so
					// 'I' and 'i' map the same.
					FormatType = (ParameterFormatType)char.ToLowerInvariant(value);
				}
			}

			public ParameterFormatType FormatType { get; private set; }

			public string ParameterVariable { get; set; }

			/// <summary>
			/// The parameter reference.
			/// </summary>
			/// <example>
			/// aText for @1aText<br/>
			/// 2 @2<br/>
			/// aText @aText
			/// </example>
			public string ParameterSource { get; set; }

			public string ParameterName { get; set; }

			public ParameterType ParameterType { get; set; }

			/// <summary>
			/// Gets a value indicating whether this instance is only a text, not a parameter reference.
			/// </summary>
			/// <value><c>true</c> if this instance is plain text; otherwise, <c>false</c>.</value>
			public bool IsPlainText => string.IsNullOrEmpty(ParameterName) && ParameterNumber == null;

			/// <summary>
			/// Gets a value indicating wether the parameter is of type i or j.
			/// </summary>
			/// <value><c>true</c> if this instance is a text parameter; otherwise, <c>false</c>.</value>
			public bool IsTextParameter => char.ToLowerInvariant(ParameterFormat) == (char)ParameterFormatType.LocalizableTextReference || char.ToLowerInvariant(ParameterFormat) == (char)ParameterFormatType.LocalizableText;
		}



		/// <exclude/>
		public class ParameterComparer<T> : IEqualityComparer<T> where T : IParameter
		{
			/// <summary>
			/// Parameters are equal by Name alone; GetHashCode falls back to the instance hash when
			/// Name is null.
			/// </summary>
			public bool Equals(T x, T y)
			{
				if (x == null && y == null)
				{
					return true;
				}

				if (x == null || y == null)
				{
					return false;
				}

				return x.Name == y.Name;
			}

			public int GetHashCode(T obj)
			{
				return obj.Name?.GetHashCode() ?? obj.GetHashCode();
			}
		}

		[Obsolete("Use generic version", true)]
		public class ParameterComparer : ParameterComparer<IParameter>
		{
		}

		/// <exclude/>
		public enum ParameterFormatType : ushort
		{
			/// <summary>
			/// Text from text list
			/// </summary>
			LocalizableText = 'i',

			/// <summary>
			/// value or current date/time
			/// </summary>
			VariableOrDateTime = 'l',

			/// <summary>
			/// text from text list
			/// </summary>
			LocalizableTextReference = 'j',

			/// <summary>
			/// Enumeration (single enum member from text group)
			/// </summary>
			LocalizableEnumeration = 'g',

			/// <summary>
			/// Trim string value
			/// </summary>
			ValueTypeString = 's',

			/// <summary>
			/// Zero-terminated string
			/// </summary>
			ValueTypeZeroString = 't',

			/// <summary>
			/// Two digit number of specified width
			/// </summary>
			ValueTypeIng = 'w',

			/// <summary>
			/// Single number (zero-filled)
			/// </summary>
			ValueTypeZeroNumber = 'm',

			/// <summary>
			/// Single number
			/// </summary>
			ValueTypeNumber = 'n',

			/// <summary>
			/// Automatic floating-point representation
			/// </summary>
			ValueTypeAutoFloat = 'u',

			/// <summary>
			/// Hexadecimal number
			/// </summary>
			ValueTypeHex = 'x',

			/// <summary>
			/// Zero-filled hexadecimal number
			/// </summary>
			ValueTypeZeroHex = 'h',

			/// <summary>
			/// Binary number
			/// </summary>
			ValueTypeBinary = 'b',

			/// <summary>
			/// Zero-filled binary number
			/// </summary>
			ValueTypeZeroBinary = 'z',
		}

		#region Parameter creation

		[Obsolete("Use CreateRemParameter with class", true)]
		public static IParameter CreateNewRemParameter(ParameterType type, string source, string variableName)
		{
			return CreateRemParameter(type, source, variableName);
		}

		/// <summary>
		/// Creates a new <see cref="RemParameter"/> of the appropriate derived type for the given parameter type.
		/// </summary>
		/// <remarks>
		/// See <see cref="ParameterFormatType"/> for MDB based parameter format types.<br/>
		/// See <see cref="ParameterType"/> for RemParameter type helpers.
		/// </remarks>
		public static RemParameter CreateRemParameter(ParameterType type, string source, string variableName)
		{
			switch (type)
			{
				case ParameterType.ILocalizableValueParameter:
					return new RemLocalizableValueParameter { ValueKey = source};
				case ParameterType.IFixedValueParameter:
					return new RemFixedValueParameter();
				case ParameterType.IVariableParameter:
					return new RemVariableParameter { VariableName = variableName };
				case ParameterType.IVariableTextParameter:
					return new RemVariableTextParameter { VariableName = variableName };
				case ParameterType.ILocalizableEnumerationParameter:
					// With neither a source nor a variable, an enumeration becomes a plain
					// localizable text parameter.
					if (string.IsNullOrEmpty(source) && string.IsNullOrEmpty(variableName))
					{
						return new RemLocalizableTextParameter();
					}
					return new RemLocalizableEnumerationParameter { VariableName = variableName, TextGroupFullName = source };
				case ParameterType.ISystemTimeParameter:
					return new RemSystemTimeParameter();
				case ParameterType.ILocalizableTextParameter:
					return new RemLocalizableTextParameter { LocalizableText = source };
				default:
					// Thrown for any type without a Rem implementation here.
					throw new ArgumentOutOfRangeException();
			}
		}
		#endregion
	}
}
