/*
 * Resolves localizable keys to hierarchical items and parses such keys. A key is offered to each
 * system in turn, then to the language system under an "@Application." prefix. The string helpers
 * strip a root prefix and split the rest into a group and a name at the first or last dot.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class LanguageSystemExtensions
    {
        public static bool TryGetHierarchicalItemByLocalizableKey(this ProjectFile projectFile, string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            // Any exception, such as First() on an empty key, ends the search and returns false.
            try
            {
                foreach (var system in projectFile.Systems)
                {
                    if (system.TryGetHierarchicalItemByLocalizableName(localizableKey, out hierarchicalItem))
                    {
                        return true;
                    }
                }

                var languageSystem = projectFile.GetSystem<LanguageSystem>();
                if (languageSystem.TryGetHierarchicalItemByLocalizableName("@Application." + (localizableKey.First() == '@' ? localizableKey.Substring(1) : localizableKey), out hierarchicalItem))
                {
                    return true;
                }
            }
            catch
            {
                // eat and go on with value = null
            }

            // Assigned again so that every failing path, including the catch, returns null.
            hierarchicalItem = null;
            return false;
        }

        public static IHierarchicalItem GetHierarchicalItemByLocalizableKey(this LanguageSystem languageSystem, string localizableKey)
        {
            return languageSystem.GetProjectFile().TryGetHierarchicalItemByLocalizableKey(localizableKey, out var hierarchicalItem) ? hierarchicalItem : null;
        }

        /// <summary>
        /// Example: "App.Main.Title" with prefix "App." gives "Main.Title"; a key without the
        /// prefix gives false and null.
        /// </summary>
        internal static bool TryGetFullName(this string localizableKey, string rootPrefix, out string fullName)
        {
            fullName = null;
            if (!localizableKey.StartsWith(rootPrefix))
            {
                return false;
            }

            fullName = localizableKey.Substring(rootPrefix.Length);
            return true;
        }

        internal static bool TryGetGroupAndName(this string localizableKey, string rootPrefix, out (string group, string name) groupValueTuple)
        {
            return TryGetGroupAndName(localizableKey, rootPrefix, false, out groupValueTuple);
        }

        internal static bool TryGetGroupAndName(this string localizableKey, string rootPrefix, bool findLastSeparator, out (string group, string name) groupValueTuple)
        {
            if (!TryGetFullName(localizableKey, rootPrefix, out var fullName))
            {
                groupValueTuple = default;
                return false;
            }

            // For "A.B.C", the first dot gives ("A", "B.C") and the last dot gives ("A.B", "C").
            var separatorIndex = findLastSeparator ? fullName.LastIndexOf(".", StringComparison.Ordinal) : fullName.IndexOf(".", StringComparison.Ordinal);
            // Index 0 (a leading dot) and -1 (no dot) fail, while a trailing dot yields an empty
            // name.
            if (separatorIndex > 0 && separatorIndex < fullName.Length)
            {
                groupValueTuple = (fullName.Substring(0, separatorIndex), fullName.Substring(separatorIndex + 1));
                return true;
            }

            groupValueTuple = default;
            return false;
        }

        /// <summary>
        /// Adds each attribute's text under localizableName to the language whose Lcid matches.
        /// Unknown languages are skipped and existing entries are kept, so among attributes sharing
        /// an Lcid the first one wins.
        /// </summary>
        public static void AddLocalizabelNameAttributes(this LanguageSystem languageSystem, IEnumerable<LocalizableNameAttribute> localizableNameAttributes, string localizableName)
        {
            foreach (var localizableNameAttribute in localizableNameAttributes)
            {
                if (languageSystem.Languages.TryGetValue(localizableNameAttribute.Lcid, out var language) && !language.LocalizedTexts.ContainsKey(localizableName))
                {
                    // yes, update language
                    language.LocalizedTexts.Add(localizableName, new LocalizedText() { Text = localizableNameAttribute.TextFormat });
                }
            }
        }
    }
}
