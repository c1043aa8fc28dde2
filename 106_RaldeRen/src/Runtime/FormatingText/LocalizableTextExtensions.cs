using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Language;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.FormatingText
{
    /// <summary>
    /// Extension methods for localizable text
    /// </summary>
    public static class LocalizableTextExtensions
    {
        /// <summary>
        /// Checks a text to be a localizble text key
        /// </summary>
        public static bool IsLocalizableTextKey(this string localizableText)
        {
            if (string.IsNullOrEmpty(localizableText))
            {
                return false;
            }

            // Only a leading "@" marks a key; "$" is not recognized here.
            return localizableText[0] == '@';
        }

        /// <summary>
        /// Returns the fully qualified MDB text key
        /// </summary>
        public static string ToLocalizableTextKey(this string textKey)
        {
            if (string.IsNullOrEmpty(textKey))
            {
                return textKey;
            }

            // Adds the "@" prefix only once, e.g. "Text1" becomes "@Text1" and "@Text1" stays as
            // it is; null or empty is returned unchanged.
            if (textKey[0] != '@')
            {
                return "@" + textKey;
            }

            return textKey;
        }
    }

    /// <summary>
    /// Helpers for finding parameter values that belong to text segments.
    /// </summary>
    public static class ParameterSegmentExtensions
    {
        /// <summary>
        /// Gets <see cref="RemParameterValue"/> of collection belonging to format segment.
        /// </summary>
        public static RemParameterValue GetParameterValueOf(this IEnumerable<RemParameterValue> remParameterValues, TextSegment segment)
        {
            if (remParameterValues == null || segment == null)
            {
                return null;
            }
            
            if (segment is IndexedTextSegment indexedSegment)
            {
                // Indexed segments select by position in the enumeration order, not by the
                // parameter's Index.
                var arrParams = remParameterValues as RemParameterValue[] ?? remParameterValues.ToArray();
                if (indexedSegment.ParameterIndex >= 0 && arrParams.Length > indexedSegment.ParameterIndex)
                {
                    return arrParams.ElementAt(indexedSegment.ParameterIndex);
                }
                return null;
            }

            if (segment is NamedTextSegment namedSegment)
            {
			    // SingleOrDefault throws if more than one value belongs to the segment.
			    return remParameterValues
				    .SingleOrDefault(paramVal => TextFormatter.BelongsTo(paramVal.Parameter, namedSegment));
            }
            return null;
        }
    }
}
