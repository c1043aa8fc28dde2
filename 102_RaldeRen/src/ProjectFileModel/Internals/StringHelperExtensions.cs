/*
 * String helpers for parsed project data: CleanString strips trailing NUL characters and passes
 * null through, and TryParseTextId pulls the number out of a text key.
 */
using System;

namespace RaldeRen.ProjectFileModel.Internals
{
    public static class StringHelperExtensions
    {
        public static string CleanString(this string stringToClean) => stringToClean?.TrimEnd('\0');
        public static bool TryParseTextId(this string fullTextKey, out int textId)
        {
            const string prefix = "$";
            const string anchorPrefix = "@" + prefix;
            // "$12" and "@$12" both yield 12 and true; anything else, including null or "$abc",
            // gives -1 and false.
            if (fullTextKey != null &&
                (fullTextKey.StartsWith(prefix)       && int.TryParse(fullTextKey.Substring(prefix.Length      ), out int id) ||
                 fullTextKey.StartsWith(anchorPrefix) && int.TryParse(fullTextKey.Substring(anchorPrefix.Length), out     id)))
            {
                textId = id;
                return true;
            }
            else
            {
                textId = -1;
                return false;
            }
        }
    }
}
