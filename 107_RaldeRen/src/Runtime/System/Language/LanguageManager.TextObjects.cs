/*
 * Looks up localized text objects for the language manager, either synchronously through the
 * per-language cache or asynchronously from the server fetch.
 */
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
    internal partial class LanguageManager
    {
        /// <summary>
        /// The text format of a key in the given language, from the cache or fetched from the server.
        /// </summary>
        public string GetLocalizedTextFormat(int lcid, string localizableTextKey)
        {
            if (localizableTextKey == null)
                return null;

            // Language 0 selects the current language for the cache lookup, but the fetch gets the
            // lcid unchanged; on a miss the call blocks on the async fetch until it completes.
            if (!TryGetCachedLocalizedTextObject(lcid == 0 ? CurrentLcid : lcid, localizableTextKey, out var textObject))
                textObject = FetchLocalizedTextObjectsAsync(new[] { localizableTextKey }, lcid).GetAwaiter().GetResult().FirstOrDefault();

            return textObject?.TextFormat;
        }

        public async Task<RemLocalizedTextObject> GetLocalizedTextObjectAsync(string localizableTextKey)
        {
            if (localizableTextKey == null)
                return null;

            var textObjects = await FetchLocalizedTextObjectsAsync(new[] { localizableTextKey }).ConfigureAwait(false);
            return textObjects.FirstOrDefault();
        }
    }
}
