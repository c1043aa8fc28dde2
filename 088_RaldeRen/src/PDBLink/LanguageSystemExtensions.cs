using System;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime;

namespace RaldeRen.PDBLink
{
    /// <summary>
    /// Texts and fonts of one language of the client's project file, as PDBLinker reads them.
    /// </summary>
    internal static class LanguageSystemExtensions
    {
        /// <summary>
        /// The text format of the key in the language, or null when the language or the text is
        /// not defined.
        /// </summary>
        public static async Task<string> GetLocalizedFormatAsync(this LanguageSystem languageSystem, int lcid, string localizableTextKey, CancellationToken cancellation)
        {
            var language = languageSystem.Languages.GetValueOrDefault(lcid);
            if (language == null || string.IsNullOrEmpty(localizableTextKey))
            {
                return null;
            }
            // The collection stores its keys without the leading '@' (LocalizedTextCollection.OnAddNewNode).
            var key = localizableTextKey.StartsWith("@", StringComparison.Ordinal) ? localizableTextKey.Substring(1) : localizableTextKey;
            var (text, found) = await language.LoadableLocalizedTexts.TryGetValueAsync(key, cancellation).ConfigureAwait(false);
            return found ? text.Text : null;
        }

        /// <summary>
        /// The text format of the key with its parameters, or null when it is not defined. The
        /// project file's texts carry no parameter definitions.
        /// </summary>
        public static async Task<(string, IParameter[])?> GetLocalizedFormatWithParametersAsync(this LanguageSystem languageSystem, int lcid, string localizableTextKey)
        {
            var format = await languageSystem.GetLocalizedFormatAsync(lcid, localizableTextKey, CancellationToken.None).ConfigureAwait(false);
            return format == null ? ((string, IParameter[])?)null : (format, Array.Empty<IParameter>());
        }

        /// <summary>
        /// The font type the font class uses in the language, or null.
        /// </summary>
        public static FontType GetLocalizedFont(this LanguageSystem languageSystem, int lcid, string fontClassName)
        {
            var language = languageSystem.Languages.GetValueOrDefault(lcid);
            return language?.LocalizedFonts.GetValueOrDefault(fontClassName)?.FontType;
        }
    }
}
