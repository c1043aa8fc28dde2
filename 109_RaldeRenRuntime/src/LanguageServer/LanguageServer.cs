/*
 * Serves a project's localized texts to clients as a server module. Text keys are first mapped
 * between server text ids and localizable keys through the language system, then looked up in the
 * requested language with fallbacks to related and system languages. Language 0 stands for the
 * system language throughout. Format changes and resets edit the languages' text tables in place
 * and then call every registered client's callback with the changed languages. Every life-cycle
 * step except exit reports ErrorNoConfiguration while no language system is loaded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.LanguageServer
{
    /// <summary>
    /// Server module of the languages: serves the localized texts, values and languages of the
    /// project's language system, in the language a client asks for or in the system language.
    /// Texts are addressed by their localizable key ("@Application.Group.Text", ...) or by the server
    /// text id ("$n") the language system hands out for a key.
    /// </summary>
    public class LanguageServer : RuntimeServerAsync<LanguageSystem, LanguageDebugTraceGroups>, ILanguageServer
    {
        /// <summary>
        /// The language the runtime falls back to when the project names none.
        /// </summary>
        private const int DefaultSystemLcid = 1031;

        /// <summary>
        /// One callback per client id; registering the same id again replaces the earlier callback,
        /// and all are dropped when the module exits.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Action<int[]>> textFormatChangedHandlers = new ConcurrentDictionary<Guid, Action<int[]>>();

        public LanguageServer()
            : base(RemRaldeRenServers.LanguageServer, "RaldeRen 7 Server Module for languages and texts", new Version(1, 0))
        {
        }

        #region Module life cycle

        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            // Registered during creation so that other modules can look the language server up
            // through the object service by its interface.
            ObjectService.RegisterObject<ILanguageServer>(this);
            return Task.FromResult(System == null ? RemServerRuntimeStatus.ErrorNoConfiguration : RemServerRuntimeStatus.Loaded);
        }

        protected override Task<RemServerRuntimeStatus> OnInitAsync()
        {
            TraceSource.TraceInformation(LanguageDebugTraceGroups.Initialization, $"{System?.Languages.Count() ?? 0} languages, system language {SystemLcid}.");
            return Task.FromResult(System == null ? RemServerRuntimeStatus.ErrorNoConfiguration : RemServerRuntimeStatus.Started);
        }

        protected override Task<RemServerRuntimeStatus> OnActivateAsync(System.Threading.CancellationToken cancellation)
        {
            return Task.FromResult(System == null ? RemServerRuntimeStatus.ErrorNoConfiguration : RemServerRuntimeStatus.Running);
        }

        protected override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            textFormatChangedHandlers.Clear();
            return Task.FromResult(RemServerRuntimeStatus.Stopped);
        }

        #endregion Module life cycle

        #region ILanguageServer

        /// <summary>
        /// The project's default language, else its first language.
        /// </summary>
        public int SystemLcid => ProjectFile?.GetSystemOrDefault<ProjectSystem>()?.GlobalConfig.DefaultLcid
                                 ?? System?.Languages.FirstOrDefault()?.Lcid
                                 ?? DefaultSystemLcid;

        public Task<RemLocalizedTextObject[]> GetLocalizedTextObjectsAsync(int lcid, string[] localizableTexts)
        {
            // Each key gets its own object in input order; a key with no text in any candidate
            // language yields a null format and IsValidKey false, and lcid 0 is reported as the
            // resolved system language.
            return Task.FromResult(localizableTexts.Select(key =>
            {
                var found = TryGetFormat(lcid, key, out var format);
                return new RemLocalizedTextObject
                {
                    Lcid = lcid == 0 ? SystemLcid : lcid,
                    TextFormat = format,
                    Parameters = GetParameters(key),
                    FullTextKey = GetLocalizableText(key),
                    IsValidKey = found
                };
            }).ToArray());
        }

        public async Task<string> GetTextAsync(int lcid, string textKey, IEnumerable<RemParameterValue> parameterValues)
        {
            var values = parameterValues?.ToArray() ?? Array.Empty<RemParameterValue>();
            // Converting parameter values is skipped when none are passed, so a plain text needs
            // no values service call.
            var formattableValues = values.Length == 0
                ? Enumerable.Empty<IFormattableParameterValue>()
                : await values.ToFormattableParameterValuesAsync(LocalizationValuesService).ConfigureAwait(false);
            // The culture follows the same lcid, so numbers and dates in the parameters are
            // formatted for the requested language.
            return (await GetLocalizedTextFragmentsAsync(lcid, textKey).ConfigureAwait(false))
                .GetText(formattableValues, GetCulture(lcid));
        }

        /// <summary>
        /// The parameters attached to the text definition the key names.
        /// </summary>
        public RemParameter[] GetParameters(string textObjectKey)
        {
            var localizableKey = GetLocalizableText(textObjectKey);
            // Only a definition found by its localizable name that carries editable parameters
            // yields any; every other case, including a missing language system, gives an empty
            // array, never null.
            if (System != null && !string.IsNullOrEmpty(localizableKey)
                && System.TryGetHierarchicalItemByLocalizableName(localizableKey, out var item)
                && item is IEditAttachedParameters withParameters)
            {
                return withParameters.GetEditableParameters()?.Select(parameter => parameter.ToRemParameter()).ToArray() ?? Array.Empty<RemParameter>();
            }

            return Array.Empty<RemParameter>();
        }

        public Task<string[]> GetLocalizedFormatsAsync(int lcid, string[] textKeys)
        {
            return Task.FromResult(textKeys.Select(key => GetFormat(lcid, key)).ToArray());
        }

        public Task<string> GetLocalizedFormatAsync(int lcid, string textKey)
        {
            return Task.FromResult(GetFormat(lcid, textKey));
        }

        /// <summary>
        /// Changes the formats of texts in the languages given; the registered clients learn which
        /// languages changed.
        /// </summary>
        public Task<bool> ChangeLocalizedFormatsAsync(Guid clientId, RemChangedTextFormats[] formatInfos, bool saveSettings)
        {
            // One failing language doesn't stop the others: its entry is skipped, the result turns
            // false, and the remaining formats are still applied.
            var succeeded = true;
            var changedLcids = new HashSet<int>();
            foreach (var formatInfo in formatInfos ?? Array.Empty<RemChangedTextFormats>())
            {
                var key = GetLocalizableText(formatInfo.TextKey);
                foreach (var localizedFormat in formatInfo.LocalizedFormats ?? Array.Empty<RemLocalizedFormat>())
                {
                    var language = GetLanguage(localizedFormat.Lcid);
                    if (language == null || !language.LocalizedTexts.AddOrUpdateLocalizedText(key, localizedFormat.Format))
                    {
                        succeeded = false;
                        continue;
                    }

                    // The set holds the language's real lcid, so a request for 0 is recorded as
                    // the system language and repeated languages are reported once.
                    changedLcids.Add(language.Lcid);
                }
            }

            TraceSource.TraceInformation(LanguageDebugTraceGroups.SetLocalizedFormats, $"Client {clientId} changed texts of the languages {string.Join(", ", changedLcids)}.");
            // Clients are told about every language that did change even when the overall result
            // is false.
            OnTextFormatsChanged(changedLcids);
            return Task.FromResult(succeeded);
        }

        public Task<bool> ResetLocalizedFormatsAsync(Guid clientId, string[] textKeys, int[] lcids, bool saveChanges)
        {
            // Server text ids are turned into localizable keys first, because the language tables
            // are keyed by those.
            var keys = (textKeys ?? Array.Empty<string>()).Select(GetLocalizableText).ToArray();
            var changedLcids = new HashSet<int>();
            var succeeded = true;
            foreach (var lcid in lcids ?? Array.Empty<int>())
            {
                var language = GetLanguage(lcid);
                if (language == null)
                {
                    succeeded = false;
                    continue;
                }

                // A language counts as changed as soon as it exists, whether or not any of the
                // keys had an entry in it.
                language.LocalizedTexts.RemoveLocalizedTexts(keys);
                changedLcids.Add(language.Lcid);
            }

            OnTextFormatsChanged(changedLcids);
            return Task.FromResult(succeeded);
        }

        public string[] GetObjectKeysFromLocalizableKeys(string[] textKeys)
        {
            TraceSource.TraceVerbose(LanguageDebugTraceGroups.GetObjectKeyFromLocalizableKey, $"{textKeys?.Length ?? 0} keys");
            // Keys already in "$n" form pass through unchanged, and a null array gives null.
            return textKeys?.Select(GetServerTextId).ToArray();
        }

        public string[] GetLocalizableFromKeysObjectKeys(params string[] textKeys)
        {
            return textKeys?.Select(GetLocalizableText).ToArray();
        }

        public object[] GetLocalizedValues(int lcid, params string[] localizableKey)
        {
            var language = GetLanguage(lcid);
            // Values come from the one requested language only, with no fallback; a missing
            // language or key gives null in that key's slot.
            return localizableKey.Select(key =>
                language != null && language.LocalizedValues.TryGetValue(GetLocalizableText(key), out var localizedValue)
                    ? localizedValue?.Value
                    : null).ToArray();
        }

        public Task<TextSegment[]> GetLocalizedTextFragmentsAsync(int lcid, string textKey)
        {
            // A key with no format anywhere yields the formatter's error segments for that key
            // instead of an empty text.
            return Task.FromResult(TryGetFormat(lcid, textKey, out var format)
                ? format.GetStringFragments()
                : TextFormatter.GetSegmentErrorCollection(textKey));
        }

        public RemLanguageDefinition[] GetLanguageDefinitions(int[] lcids)
        {
            // A null or empty lcid filter returns every language of the project.
            return (System?.Languages ?? Enumerable.Empty<ProjectFileModel.Language>())
                .Where(language => lcids == null || lcids.Length == 0 || lcids.Contains(language.Lcid))
                .Select(language => new RemLanguageDefinition
                {
                    Name = language.Name,
                    Lcid = language.Lcid,
                    LocalizableName = language.LocalizableName,
                    Locale = language.Locale
                }).ToArray();
        }

        [Obsolete("Use GetLanguageInformation.")]
        public int[] GetLanguages()
        {
            return (System?.Languages ?? Enumerable.Empty<ProjectFileModel.Language>()).Select(language => language.Lcid).ToArray();
        }

        /// <summary>
        /// The server text id ("$n") of a localizable key; the language system keeps the pairs.
        /// </summary>
        public string GetServerTextId(string localizableKey)
        {
            // Without a language system, or for a key that already starts with "$", the key is
            // returned as is.
            if (System == null || string.IsNullOrEmpty(localizableKey) || localizableKey.StartsWith("$", StringComparison.Ordinal))
            {
                return localizableKey;
            }

            // The id is written with the invariant culture, e.g. id 42 becomes "$42" regardless of
            // the server's locale.
            return "$" + System.GetTextId(localizableKey).ToString(CultureInfo.InvariantCulture);
        }

        public string GetLocalizableText(string textIdKey)
        {
            // While no language system is loaded, or when it returns null, the key itself is
            // returned, so the result is never null for a non-null key.
            return System?.GetLocalizableText(textIdKey) ?? textIdKey;
        }

        public RemLanguageInformation GetLanguageInformation()
        {
            return new RemLanguageInformation
            {
                TimeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now),
                SystemLanguage = SystemLcid,
#pragma warning disable CS0618
                Languages = GetLanguages()
#pragma warning restore CS0618
            };
        }

        public string GetLocalizedSystemFormat(string localizableKey)
        {
            return GetFormat(SystemLcid, localizableKey);
        }

        public Task<bool> RegisterTextFormatChangedCallbackHandler(Guid clientInfoClientId, Action<int[]> textFormatChangedAction)
        {
            textFormatChangedHandlers[clientInfoClientId] = textFormatChangedAction;
            return Task.FromResult(true);
        }

        public Task<bool> UnregisterTextFormatChangedCallbackHandler(Guid clientInfoClientId)
        {
            return Task.FromResult(textFormatChangedHandlers.TryRemove(clientInfoClientId, out _));
        }

        #endregion ILanguageServer

        /// <summary>
        /// Language 0 is the system language.
        /// </summary>
        private ProjectFileModel.Language GetLanguage(int lcid)
        {
            var wanted = lcid == 0 ? SystemLcid : lcid;
            return System?.Languages.FirstOrDefault(language => language.Lcid == wanted);
        }

        private CultureInfo GetCulture(int lcid)
        {
            return RaldeRenCultureInfo.GetCultureInfo(lcid == 0 ? SystemLcid : lcid);
        }

        /// <summary>
        /// The text's format in the language asked for, else in that language's parent and default
        /// languages, else in the system language; a text with no format at all shows its key.
        /// </summary>
        private string GetFormat(int lcid, string textKey)
        {
            // When no language has the text, the localizable key is shown in its place, e.g. a
            // missing "$42" is shown as the key it maps to.
            return TryGetFormat(lcid, textKey, out var format) ? format : GetLocalizableText(textKey);
        }

        private bool TryGetFormat(int lcid, string textKey, out string format)
        {
            format = null;
            // Ids are mapped to localizable keys first; a null or empty key never matches.
            var key = GetLocalizableText(textKey);
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            var language = GetLanguage(lcid);
            // Order of the search: the requested language, its parent, its default, then the
            // system language; a null or zero parent or default is skipped, and a language met
            // twice is just checked again.
            var candidates = new[] { language, GetLanguageOrNull(language?.ParentLcid), GetLanguageOrNull(language?.DefaultLcid), GetLanguage(0) };
            foreach (var candidate in candidates.Where(c => c != null))
            {
                // An entry whose text is null is treated as absent, so the search moves on to the
                // next language.
                if (candidate.LocalizedTexts.TryGetLocalizedText(key, out var localizedText) && localizedText?.Text != null)
                {
                    format = localizedText.Text;
                    return true;
                }
            }

            TraceSource.TraceVerbose(LanguageDebugTraceGroups.GetLocalizedFormat, $"No text '{key}' in language {lcid}.");
            return false;
        }

        private ProjectFileModel.Language GetLanguageOrNull(int? lcid)
        {
            return lcid.HasValue && lcid.Value != 0 ? GetLanguage(lcid.Value) : null;
        }

        private void OnTextFormatsChanged(ICollection<int> changedLcids)
        {
            // No callbacks run when nothing changed, e.g. when every requested language was
            // unknown.
            if (changedLcids.Count == 0)
            {
                return;
            }

            // All handlers receive the same array instance.
            var lcids = changedLcids.ToArray();
            foreach (var handler in textFormatChangedHandlers.Values)
            {
                handler(lcids);
            }
        }
    }
}
