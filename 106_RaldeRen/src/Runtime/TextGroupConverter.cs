using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// The two-way converter between <see cref="TextGroupTypes"/> and their text prefixes.
    /// </summary>
    public static class TextGroupConverter
    {
        /// <summary>
        /// Dictionary for getting text keys
        /// </summary>
        private static readonly Dictionary<int, string> textGroupTypeDictionary;

        /// <summary>
        /// Dictionary for getting enum value of text key
        /// </summary>
        private static readonly Dictionary<string, int> textGroupStringDictionary;

        /// <summary>
        /// Hash with root text group names
        /// </summary>
        private static readonly HashSet<string> rootGroupNames;

        /// <summary>
        /// Adds a tuple to the internal dictionaries.
        /// </summary>
        /// <param name="value">The group type.</param>
        /// <param name="prefix">The group's text prefix. (E. g. "@Application").</param>
        /// <remarks>
        /// This method isn't thread safe but used during static construction only and therefore okay.
        /// </remarks>
        private static void AddTouple(TextGroupTypes value, string prefix)
        {
            // Later calls overwrite the earlier entry for the same key. A type added twice keeps
            // only its last prefix for GetValue, while every prefix still maps back to its type.
            textGroupTypeDictionary[(int)value] = prefix;
            textGroupStringDictionary[prefix] = (int)value;
        }

        /// <summary>
        /// Initializes static members of the <see cref="TextGroupConverter"/> class.
        /// </summary>
        static TextGroupConverter()
        {
            textGroupTypeDictionary = new Dictionary<int, string>();
            textGroupStringDictionary = new Dictionary<string, int>();

            // Write all TextGroupTypes to the Dictionaries
            AddTouple(TextGroupTypes.Application, "@Application.");
            AddTouple(TextGroupTypes.AlarmSystem, "@AlarmSystem.");
            // ArchiveSystem is registered under two prefixes. Both "@TrendSystem." and
            // "@ArchiveSystem." map back to ArchiveSystem, but GetValue(ArchiveSystem) returns
            // "@ArchiveSystem." because that call comes second. Changing the order changes
            // GetValue.
            AddTouple(TextGroupTypes.ArchiveSystem, "@TrendSystem.");
            AddTouple(TextGroupTypes.ArchiveSystem, "@ArchiveSystem.");
            AddTouple(TextGroupTypes.VariableSystem, "@ItemSystem.");
            AddTouple(TextGroupTypes.UserManagerSystem, "@UserSystem.");
            AddTouple(TextGroupTypes.LoggingSystem, "@LoggingSystem.");
            AddTouple(TextGroupTypes.AlarmClasses, "@AlarmSystem.Classes.");
            AddTouple(TextGroupTypes.AlarmGroups, "@AlarmSystem.Groups.");
            AddTouple(TextGroupTypes.UserGroups, "@UserSystem.Groups.");
            AddTouple(TextGroupTypes.UserRights, "@UserSystem.Rights.");
            AddTouple(TextGroupTypes.Components, "@Components.");
            AddTouple(TextGroupTypes.Time, "@Components.Time.");
            AddTouple(TextGroupTypes.MonthName, "@Components.Time.MonthName.");
            AddTouple(TextGroupTypes.ShortMonthName, "@Components.Time.ShortMonthName.");
            AddTouple(TextGroupTypes.ShortWeekdayName, "@Components.Time.ShortWeekdayName.");
            AddTouple(TextGroupTypes.WeekdayName, "@Components.Time.WeekdayName.");
            AddTouple(TextGroupTypes.DateFormat, "@Components.Time.DateFormats.");
            AddTouple(TextGroupTypes.TimeFormat, "@Components.Time.TimeFormats.");
            AddTouple(TextGroupTypes.Dialogs, "@Dialogs.");
            // Only these top-level prefixes count as recognized in the last branch of
            // TryGetFullTextKey. "@Application.", "@Components." and "@Dialogs." are not in this
            // set.
            rootGroupNames = new HashSet<string> { "@AlarmSystem.", "@TrendSystem.", "@ItemSystem.", "@UserSystem.", "@LoggingSystem." };
        }

        /// <summary>
        /// Gets the prefix used by the given text group type.
        /// </summary>
        /// <param name="type">The group type.</param>
        /// <returns>The group's prefix. (E. g. "@Application.")</returns>
        public static string GetValue(TextGroupTypes type)
        {
            return GetValue((int)type);
        }

        /// <summary>
        /// Gets the prefix used by the given text group type idx.
        /// </summary>
        /// <param name="idx">The group type idx.</param>
        /// <returns>The group's prefix. (E. g. "@Application.")</returns>
        public static string GetValue(int idx)
        {
            // A type without a registered prefix, including None, yields an empty string rather
            // than an exception.
            if (textGroupTypeDictionary.ContainsKey(idx))
            {
                return textGroupTypeDictionary[idx];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the fully qualified text key for the given text identifier and text group type.
        /// Returns whether a pre-existing text group type was recognized instead of using the fallback group.
        /// </summary>
        /// <param name="textIdString"></param>
        /// <param name="type"></param>
        /// <param name="fullTextKey">The resulting final text key.</param>
        /// <returns>Indicates whether the given text key contained a pre-existing text group type instead of using the fallback group type.</returns>
        public static bool TryGetFullTextKey(string textIdString, TextGroupTypes type, out string fullTextKey)
        {
            // The out value starts as the input, so every early return hands back the key
            // unchanged.
            fullTextKey = textIdString;

            // Null, empty and one-character ids such as "@" or "A" are returned as they are and
            // reported as not recognized.
            if (string.IsNullOrEmpty(textIdString) || textIdString.Length <= 1)
                return false;

            // Ids are normalized to one leading '@'. Example: "Foo.Bar" becomes "@Foo.Bar".
            if (textIdString[0] != '@')
                fullTextKey = "@" + textIdString;
            else if (textIdString.StartsWith("@@"))
            {
                // Ids starting with "@@" pass through unchanged and are never prefixed or reported
                // as recognized.
                fullTextKey = textIdString;
                return false;
            }

            // No prefixing for text constants.
            if (fullTextKey.StartsWith("@$"))
                return true;

            // This is the id without its leading '@', used to rebuild the key below.
            var rest = textIdString[0] == '@' ? textIdString.Substring(1) : textIdString;

            // An explicit type wins. If the key isn't already inside that group, the group prefix
            // is prepended. Example: "Foo.Bar" with AlarmSystem gives "@AlarmSystem.Foo.Bar". A
            // key already in the group falls through to the checks below.
            if (type != TextGroupTypes.None && !fullTextKey.StartsWithOrIs(type))
            {
                fullTextKey = GetValue(type) + rest;
                return true;
            }
            else if (textGroupStringDictionary.ContainsKey(fullTextKey.FirstTextSegment()))
            {
                // Only the first segment is looked up, so "@AlarmSystem.Classes.X" is recognized
                // through "@AlarmSystem.".
                return true;
            }
            else
            {
                // In this fallback the key keeps a single '@', and the result depends only on the
                // root group set.
                fullTextKey = "@" + rest;
                return rootGroupNames.Contains(rest.FirstTextSegment());
            }
        }

        /// <summary>
        /// Checks whether the given text key starts or is equal to the given text group type.
        /// </summary>
        /// <param name="textKey">The key to check.</param>
        /// <param name="type">The type to compare.</param>
        /// <returns>True, if the key starts or is the given text group type. False otherwise.</returns>
        internal static bool StartsWithOrIs(this string textKey, TextGroupTypes type)
        {
            // For a type without a prefix, typeKey is empty. Every key starts with an empty
            // string, so the method returns true and no prefix is added.
            var typeKey = GetValue(type);

            // A key equal to the prefix minus its trailing dot also counts. Example:
            // "@AlarmSystem" matches AlarmSystem, but "@AlarmSys" does not.
            if (textKey.StartsWith(typeKey))
                return true;
            else
                return typeKey.StartsWith(textKey) && typeKey.Length == textKey.Length + 1;
        }

        /// <summary>
        /// Gets the fully qualified text key for the given text identifier and text group type.
        /// </summary>
        /// <param name="textIdString"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetFullTextKey(string textIdString, TextGroupTypes type)
        {
            string fullTextKey;
            // The recognized flag is discarded; callers only get the normalized key.
            TryGetFullTextKey(textIdString, type, out fullTextKey);

            return fullTextKey;
        }

        /// <summary>
        /// Extracts the first text segment out of the given text id.
        /// </summary>
        /// <param name="textIdString">The text id to search into. E. g. '@Components.Copyright'</param>
        /// <returns>The extracted first text segment. E. g. '@Components.'</returns>
        public static string FirstTextSegment(this string textIdString)
        {
            // The returned segment keeps its dot so it can be matched against the registered
            // prefixes, which all end in '.'. A string without a dot is returned whole.
            var indexFound = textIdString.IndexOf('.');
            if (indexFound < 0)
            {
                return textIdString;
            }

            return textIdString.Substring(0, indexFound + 1);
        }
    }
}
