/*
 * Resolves localized texts for the current language and tracks language switches. A key is routed
 * to the server or the client: keys starting with "$" or "@$", or of a server text type, go to the
 * server. The matching RemLocalizedTextObject records become text skeletons holding a format,
 * parameters and parsed segments. These are then formatted with parameter values through a
 * LocalizationValuesService. Server text objects are cached per LCID and key; StartAsync and
 * SuspendAsync register and unregister the adapter callback that evicts changed languages from
 * that cache. ChangeLanguageAsync stores the new LCID, raises LcidChanging and awaits its
 * deferral, then raises LcidChanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Adapters;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.RuntimeManagement;
using RaldeRen.Tools;
using static RaldeRen.Runtime.System.Helper.ServerTools;

namespace RaldeRen.Runtime.System.Language
{
    internal partial class LanguageManager : ILanguageManager, ISystemManager
    {
        /// <summary>
        /// Receives errors from handler registration and verbose messages about server fetches that
        /// miss the cache.
        /// </summary>
        private static readonly DebugTraceSource<LanguageManagerDebugFlags> TraceSource = new DebugTraceSource<LanguageManagerDebugFlags>(nameof(LanguageManager));

        /// <summary>
        /// Set only by the client constructor; when the server constructor is used this stays null
        /// and every member falls back to serverRuntimeClient.
        /// </summary>
        private readonly IRuntimeClient runtimeClient;
        /// <summary>
        /// When set, this wins over runtimeClient in RuntimeClient, CurrentLcid and all server
        /// adapter calls; when null, the adapter-based methods return empty arrays or false instead
        /// of calling out.
        /// </summary>
        private readonly IServerRuntimeClient serverRuntimeClient;
        private int[] projectLcids;

        private readonly LocalizationValuesService localizationValuesService = new LocalizationValuesService();

        /// <summary>
        /// Single entry point for text and value fetches, so the same code serves both client and
        /// server setups.
        /// </summary>
        private IRuntimeClient RuntimeClient => serverRuntimeClient ?? runtimeClient;

        /// <summary>
        /// The LCID lives in the runtime client's Settings rather than in this class, so anything
        /// else reading those settings sees the same value this manager formats with.
        /// </summary>
        public int CurrentLcid
        {
            get => serverRuntimeClient?.Settings.CurrentLcid ?? runtimeClient.Settings.CurrentLcid;
            private set
            {
                if (serverRuntimeClient != null)
                {
                    serverRuntimeClient.Settings.CurrentLcid = value;
                }
                else
                {
                    runtimeClient.Settings.CurrentLcid = value;
                }
            }
        }

        /// <summary>
        /// Keyed by (LCID, key string). A fetched object is stored under both its FullTextKey and
        /// the key that was asked for, so either spelling hits later; entries leave only through
        /// OnTextFormatsChanged.
        /// </summary>
        private readonly ConcurrentDictionary<(int lcid, string name), RemLocalizedTextObject> textObjectCache = new ConcurrentDictionary<(int, string), RemLocalizedTextObject>();

        /// <summary>
        /// LcidChanging is always raised before LcidChanged within one ChangeLanguageAsync call,
        /// and both carry the new LCID.
        /// </summary>
        private readonly WeakEvent<EventHandler<LanguageChangedEventArgs>> lcidChanging = new WeakEvent<EventHandler<LanguageChangedEventArgs>>();
        private readonly WeakEvent<EventHandler<LanguageChangedEventArgs>> lcidChanged = new WeakEvent<EventHandler<LanguageChangedEventArgs>>();
        private readonly WeakEvent<EventHandler<EventArgs>> textFormatsChanged = new WeakEvent<EventHandler<EventArgs>>();

        public event EventHandler<LanguageChangedEventArgs> LcidChanging { add => lcidChanging.Add(value); remove => lcidChanging.Remove(value); }
        public event EventHandler<LanguageChangedEventArgs> LcidChanged { add => lcidChanged.Add(value); remove => lcidChanged.Remove(value); }

        public event EventHandler<EventArgs> TextFormatsChanged { add => textFormatsChanged.Add(value); remove => textFormatsChanged.Remove(value); }

        /// <summary>
        /// Client mode: serverRuntimeClient stays null, so GetLanguagesAsync,
        /// GetLanguageDefinitionsAsync, ChangeTextFormatsAsync and ResetTextFormatsAsync return
        /// empty results or false without calling a server.
        /// </summary>
        public LanguageManager(IRuntimeClient runtimeClient, int initialLCID)
        {
            this.runtimeClient = runtimeClient; 
        }

        public LanguageManager(IServerRuntimeClient serverRuntimeClient, int initialLCID)
        {
            this.serverRuntimeClient = serverRuntimeClient;
        }

        /// <summary>
        /// Registers OnTextFormatsChanged with the language adapter so the cache hears about edited
        /// formats; a failure is only traced, so startup continues with a cache that may go stale.
        /// </summary>
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            try
            {
                await serverRuntimeClient
                .ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).RegisterTextFormatsChangedHandler(clientInfo, OnTextFormatsChanged))
                .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, LanguageManagerDebugFlags.General, "Failed to register text format change handler: " + e);
            }
        }

        /// <summary>
        /// Unregisters the callback; any exception is swallowed so suspension never fails because
        /// of it.
        /// </summary>
        public async Task SuspendAsync()
        {
            try
            {
                await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).UnregisterTextFormatsChangedHandler(clientInfo)).ConfigureAwait(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resuming repeats the start registration, undoing what SuspendAsync unregistered.
        /// </summary>
        public Task ResumeAsync()
        {
            return StartAsync(CancellationToken.None);
        }

        /// <summary>
        /// Returns true at once when the LCID is unchanged, so no events fire for a no-op switch.
        /// </summary>
        public async Task<bool> ChangeLanguageAsync(int lcid)
        {
            if (lcid == CurrentLcid)
                return true;

            // The new LCID is stored before either event is raised, so handlers of both events
            // already read it from CurrentLcid.
            CurrentLcid = lcid;

            // LcidChanged is raised only after this await, i.e. after the changing event's
            // deferral completes.
            await RaiseInternalLanguageChangeAsync(lcid).ConfigureAwait(false);
            RaiseLanguageChange(lcid);

            return true;
        }

        private async Task RaiseInternalLanguageChangeAsync(int lcid)
        {
            // One event-args instance is shared by all LcidChanging handlers, so a single
            // DeferAsync await covers all of them.
            var ev = new LanguageChangedEventArgs(lcid);
            lcidChanging.Raise(this, ev);
            await ev.DeferAsync().ConfigureAwait(false);
        }

        private void RaiseLanguageChange(int lcid)
        {
            lcidChanged.Raise(this, new LanguageChangedEventArgs(lcid));
        }

        /// <summary>
        /// Get the localized text format from a LocalizableText value
        /// </summary>
        /// <param name="localizableTextKey">a LocalizableText value</param>
        /// <returns>The 'Format' to build the localized text</returns>
        public string GetLocalizedTextFormat(string localizableTextKey)
        {
            // Resolves against CurrentLcid as it is at the time of the call.
            return GetLocalizedTextFormat(CurrentLcid, localizableTextKey);
        }

        public Task<string> GetTextAsync(TextType textType, string localizableTextKey)
        {
            return GetTextAsync(textType, localizableTextKey, null);
        }

        /// <summary>
        /// Splits the key and rebuilds it as a server-qualified "group.name" key; when the split
        /// fails (empty key or "@@" prefix) the key passes through unchanged. A null textType
        /// starts as the default value, which the split may overwrite. Example: "Srv:Menu.Open"
        /// gives server "Srv", group "Application.Menu", name "Open", so BuildTextKey gets ("Srv",
        /// "Application.Menu.Open").
        /// </summary>
        private Task<string> GetTextInternalAsync(string textKey, TextType? textType = null, object[] textParams = null)
        {
            var resolvedTextType = textType.GetValueOrDefault();
            if (LanguageManager.SplitLocalizableText(textKey, out string serverName, ref resolvedTextType, out string textGroup, out string textName))
            {
                var text = string.IsNullOrWhiteSpace(textGroup) ? textName : textGroup + "." + textName;
                textKey = ServerTools.BuildTextKey(serverName, text);
            }

            return GetTextAsync(resolvedTextType, textKey);
        }


        /// <summary>
        /// Routing rule: a "$" or "@$" prefix or a server text type selects the cached server path;
        /// all other keys go straight to the client runtime.
        /// </summary>
        public Task<ITextSkeleton> GetTextSkeletonAsync(TextType textType, string fullLocalizableKey)
        {
            if (fullLocalizableKey.StartsWith("$") || fullLocalizableKey.StartsWith("@$") || textType.IsServerText())
            {
                return GetServerTextSkeletonAsync(fullLocalizableKey);
            }
            else
            {
                return GetClientTextSkeletonAsync(fullLocalizableKey);
            }
        }

        /// <summary>
        /// Uses the same routing rule as GetTextSkeletonAsync but batches: keys fall into at most
        /// two groups, and each group is fetched in one call. The concatenation is re-sorted by
        /// Index so the output order matches the input. Example: client, "$x", client at indices 0,
        /// 1, 2 come back as 0, 1, 2 whichever group is fetched first.
        /// </summary>
        private async Task<IEnumerable<IndexedData<ITextSkeleton>>> GetIndexedTextSkeletonsAsync(IEnumerable<IndexedData<(TextType textType, string fullQualifiedText)>> indexedFullLocalizableKeys)
        {
            var groupedTextKeys = indexedFullLocalizableKeys
                .GroupBy((textKey) => textKey.Data.fullQualifiedText.StartsWith("$") || textKey.Data.fullQualifiedText.StartsWith("@$") || textKey.Data.textType.IsServerText())
                .ToArray();
            
            IEnumerable<IndexedData<ITextSkeleton>> allTextSkeletons = Enumerable.Empty<IndexedData<ITextSkeleton>>();

            foreach (var group in groupedTextKeys)
            {
                if (group.Key == true)
                {
                    allTextSkeletons = allTextSkeletons.Concat(await GetServerTextSkeletonsAsync(group).ConfigureAwait(false));
                }
                else
                {
                    allTextSkeletons = allTextSkeletons.Concat(await GetClientTextSkeletonsAsync(group).ConfigureAwait(false));
                }
            }

            return allTextSkeletons.OrderBy(ts => ts.Index);
        }

        /// <summary>
        /// Explicit interface member forwarding to the static parser, so both use the same grammar.
        /// </summary>
        bool ILanguageManager.SplitLocalizableText(string fullQualifiedText, out string serverName, ref TextType textType, out string textGroup, out string textName)
        {
            return SplitLocalizableText(fullQualifiedText, out serverName, ref textType, out textGroup, out textName);
        }

        /// <summary>
        /// Returns null when no skeleton or no parameter list exists. The shared
        /// localizationValuesService field is re-initialized on every call before values are
        /// created from it.
        /// </summary>
        public async Task<RemParameterValue[]> GetTextParamsAsync(string serverName, TextType textType, string textKey)
        {
            var textSkeleton = await GetTextSkeletonAsync(textType, textKey).ConfigureAwait(false);
            localizationValuesService.Initialize(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);
            return textSkeleton?.Parameters?.Select(item => item.CreateParameterValue(localizationValuesService)).ToArray();
        }

        public async Task<int[]> GetLanguagesAsync()
        {
            // Without a server client there is no adapter to ask, so the list is empty rather than
            // null.
            if (serverRuntimeClient == null) return new int[0];

            var languageInformation = await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).GetLanguageInformationAsync(clientInfo));

            // A null reply, or a reply without languages, also yields an empty array.
            return languageInformation?.Languages ?? new int[0];
        }

        public Task<RemLanguageDefinition[]> GetLanguageDefinitionsAsync(int[] lcids)
        {
            return serverRuntimeClient?.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).GetLanguageDefinitionsAsync(clientInfo, lcids)) ?? Task.FromResult(new RemLanguageDefinition[0]);
        }

        /// <summary>
        /// Returns false for a null array or when no server client exists.
        /// </summary>
        public Task<bool> ChangeTextFormatsAsync(RemChangedTextFormats[] changedTextFormats)
        {
            if (changedTextFormats == null) return Task.FromResult(false);

            // Each key is stripped of server name and "[Type]." prefix before sending, keeping
            // only its leading "@"/"$" marks and the group-qualified name.
            foreach (var ctf in changedTextFormats)
            {
                ctf.TextKey = WithoutServerNameAndTextType(ctf?.TextKey);
            }

            return serverRuntimeClient?.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).ChangeTextFormatsAsync(clientInfo, changedTextFormats, true)) ?? Task.FromResult(false);
        }

        public Task<bool> ResetTextFormatsAsync(string[] textKeys, int[] lcids)
        {
            // Keys are normalized the same way as in ChangeTextFormatsAsync; lcids is passed
            // through unchanged.
            if (textKeys == null) return Task.FromResult(false);

            textKeys = textKeys.Select(WithoutServerNameAndTextType).ToArray();

            return serverRuntimeClient?.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILanguageAdapter)adapter).ResetTextFormatsAsync(clientInfo, textKeys, lcids, true)) ?? Task.FromResult(false);
        }

        /// <summary>
        /// Adapter callback. It evicts every cached entry of the listed languages, snapshotting the
        /// keys into an array before removing. TextFormatsChanged is raised only if the current
        /// language is affected. Example: lcids {1031} with current 1033 drops the 1031 entries and
        /// raises nothing.
        /// </summary>
        private void OnTextFormatsChanged(int[] lcids)
        {
            foreach (var key in textObjectCache.Keys.Where(k => lcids.Contains(k.lcid)).ToArray())
                textObjectCache.TryRemove(key, out _);

            if (lcids.Contains(CurrentLcid))
                textFormatsChanged.Raise(this, EventArgs.Empty);
        }

        /// <summary>
        /// A single client key is run through the batch path and its only result unwrapped; Index
        /// stays 0.
        /// </summary>
        private async Task<ITextSkeleton> GetClientTextSkeletonAsync(string textKey)
        {
            var text = await GetNewTextSkeletonsAsync(new[] { new IndexedData<string> { Data = textKey } }, false).ConfigureAwait(false);
            return text.FirstOrDefault()?.Data;
        }

        /// <summary>
        /// Client keys are expanded with GetFullTextKey and fetched from the runtime client
        /// directly, without touching textObjectCache.
        /// </summary>
        private Task<IEnumerable<IndexedData<ITextSkeleton>>> GetClientTextSkeletonsAsync(IEnumerable<IndexedData<(TextType textType, string fullQualifiedText)>> indexedTextKeys)
        {
            return GetNewTextSkeletonsAsync(indexedTextKeys.Select(itk => new IndexedData<string> { Index = itk.Index, Data = TextGroupConverter.GetFullTextKey(itk.Data.fullQualifiedText, (itk.Data.textType.IsApplicationText() ? TextGroupTypes.None : TextGroupTypes.None)) }), false);
        }

        /// <summary>
        /// Going through GetNewTextSkeletonsAsync with fromServer true makes single server lookups
        /// use and fill the cache.
        /// </summary>
        private async Task<ITextSkeleton> GetServerTextSkeletonAsync(string textKey)
        {
            ServerTools.SplitTextKey(textKey);
            var text = await GetNewTextSkeletonsAsync(new[] { new IndexedData<string> { Data = textKey } }, true).ConfigureAwait(false);
            return text.FirstOrDefault()?.Data;
        }

        /// <summary>
        /// Each expanded key keeps its caller Index, so GetIndexedTextSkeletonsAsync can restore
        /// the original order.
        /// </summary>
        private Task<IEnumerable<IndexedData<ITextSkeleton>>> GetServerTextSkeletonsAsync(IEnumerable<IndexedData<(TextType textType, string fullQualifiedText)>> indexedTextKeys)
        {
            var indexedServerKeys = indexedTextKeys.Select(indexedTextKey => new IndexedData<string>
            {
                Index = indexedTextKey.Index,
                Data = TextGroupConverter.GetFullTextKey(indexedTextKey.Data.fullQualifiedText, indexedTextKey.Data.textType.IsApplicationText() ? TextGroupTypes.None : TextGroupTypes.None),
            });
            return GetNewTextSkeletonsAsync(indexedServerKeys, true);
        }

        /// <summary>
        /// An lcid of 0 means the current language. Only distinct, non-null keys missing from the
        /// cache are fetched, all in one server request, and the reply is read position by position
        /// against that list. The returned array is aligned with the input: a null entry means a
        /// null key or no text found.
        /// </summary>
        internal async Task<RemLocalizedTextObject[]> FetchLocalizedTextObjectsAsync(string[] localizableTextKeys, int lcid = 0)
        {
            if (lcid == 0)
                lcid = CurrentLcid;

            var notCachedTextKeys = localizableTextKeys.Where(textKey => textKey != null && !textObjectCache.ContainsKey((lcid, textKey))).Distinct().ToArray();
            if (notCachedTextKeys.Length > 0)
            {
                TraceSource.WriteLine(DebugTraceLevel.Verbose, LanguageManagerDebugFlags.General, $"Fetching {notCachedTextKeys.Length} RemLocalizedTextObject from server..");
                var textObjects = await RuntimeClient.GetServerTextObjectsAsync(string.Empty, lcid, notCachedTextKeys).ConfigureAwait(false);
                for (int i = 0; i < textObjects.Length; i++)
                {
                    var locTextObject = textObjects[i];
                    if (locTextObject != null)
                    {
                        // Storing under FullTextKey as well lets a later lookup by the canonical
                        // key hit even when it was first requested by another spelling. TryAdd
                        // keeps any entry another caller stored first.
                        textObjectCache.TryAdd((lcid, locTextObject.FullTextKey), locTextObject);
                        textObjectCache.TryAdd((lcid, notCachedTextKeys[i]), locTextObject);
                    }
                }
            }

            // This reads the cache again rather than the reply, so duplicate input keys each get
            // the same object.
            return localizableTextKeys.Select(k => textObjectCache.TryGetValue((lcid, k), out var text) ? text : null).ToArray();
        }

        /// <summary>
        /// Pure lookup: it never fetches, so a false result can just mean the key was never
        /// requested for that LCID.
        /// </summary>
        internal bool TryGetCachedLocalizedTextObject(int lcid, string localizableTextKey, out RemLocalizedTextObject textObject)
        {
            //Note: The cache would have to be cleared whenever a new text item is added or whenever the value of an already cached text is changing.
            //There's a (currently theoretical) way to get informed about text item creation events (RemClientText.DataHasChanged),
            //but there is no handler for that and the RemClientRuntime also doesn't provide a way to retrieve the details of the affected text item.
            //For the second case (some text item got changed) OnTextFormatsChanged drops the cached entries of the changed languages.
            return textObjectCache.TryGetValue((lcid, localizableTextKey), out textObject);
        }

        /// <summary>
        /// The input is materialized once so keys and indexes are read from the same array. Zip
        /// pairs keys with fetched objects by position, so it relies on one result per key in the
        /// same order. A found object becomes a TextSkeleton, and a missing one becomes an
        /// InvalidKey error skeleton carrying the key. The Select is lazy and runs when the caller
        /// enumerates.
        /// </summary>
        private async Task<IEnumerable<IndexedData<ITextSkeleton>>> GetNewTextSkeletonsAsync(IEnumerable<IndexedData<string>> indexedServerKeys, bool fromServer)
        {
            var serverKeys = indexedServerKeys as IndexedData<string>[] ?? indexedServerKeys.ToArray();
            var textKeys = serverKeys.Select(isk => isk.Data).ToArray();

            RemLocalizedTextObject[] texts;

            if (fromServer)
            {
                texts = await FetchLocalizedTextObjectsAsync(textKeys, CurrentLcid).ConfigureAwait(false);
            }
            else
            {
                texts = await RuntimeClient.GetClientTextObjectsAsync(CurrentLcid, textKeys).ConfigureAwait(false);
            }

            return serverKeys.Zip(texts, Tuple.Create).Select((tuple) =>
            {
                if (tuple.Item2 != null)
                {
                    return new IndexedData<ITextSkeleton>
                    {
                        Index = tuple.Item1.Index,
                        Data = new TextSkeleton
                        {
                            Parameters = tuple.Item2.Parameters?.Cast<IParameter>().ToArray(),
                            Skeleton = tuple.Item2.TextFormat,
                            SegmentCollection = (tuple.Item2.TextFormat != null)
                                                    ? TextFormatter.GetStringFragments(tuple.Item2.TextFormat)
                                                    : TextFormatter.GetSegmentErrorCollection(tuple.Item1.Data),
                        }
                    };
                }
                else
                {
                    return new IndexedData<ITextSkeleton>
                    {
                        Index = tuple.Item1.Index,
                        Data = TextSkeleton.InvalidTextKey(tuple.Item1.Data),
                    };
                }
            });
        }
    }
}
namespace RaldeRen.Runtime.System.Language
{
    internal partial class LanguageManager
    {
        /// <summary>
        /// No text type is passed, so the type comes from whatever the key's prefix or server part
        /// implies.
        /// </summary>
        public Task<string> GetTextAsync(string localizableTextKey)
        {
            return GetTextInternalAsync(localizableTextKey);
        }

        /// <summary>
        /// Without an explicit type the key is treated as a client application text.
        /// </summary>
        public Task<string> GetTextAsync(string localizableTextKey, IEnumerable<RemParameterValue> textParams)
        {
            return GetTextAsync(TextType.ClientApplication, localizableTextKey, textParams);
        }

        public Task<string[]> GetTextsAsync(TextType textType, IEnumerable<string> localizableTextKeys)
        {
            return GetTextsAsync(textType, localizableTextKeys, null);
        }

        public Task<string[]> GetTextsAsync(IEnumerable<string> localizableTextKeys, IEnumerable<IEnumerable<RemParameterValue>> textParams)
        {
            return GetTextsAsync(TextType.ClientApplication, localizableTextKeys, textParams);
        }

        public Task<ILocalizedText> GetLocalizedTextAsync(string fullTextKey)
        {
            return this.GetLocalizedTextAsync(TextType.ServerApplication, fullTextKey);
        }

        /// <summary>
        /// The batch fetch warms the cache with the current LCID in one request before each
        /// LocalizedText is built through the runtime client's language manager.
        /// </summary>
        public async Task<ILocalizedText[]> GetLocalizedTextsAsync(string[] fullTextKeys)
        {
            await FetchLocalizedTextObjectsAsync(fullTextKeys).ConfigureAwait(false);
            return await Task.WhenAll(fullTextKeys.Select(t => RuntimeClient.LanguageManager.GetLocalizedTextAsync(t))).ConfigureAwait(false);
        }

        /// <summary>
        /// When parsing succeeds the text is configured from its parts, including any type the
        /// parser read from the key; otherwise the raw string is used with the given type.
        /// </summary>
        public async Task<ILocalizedText> GetLocalizedTextAsync(TextType textType, string fullQualifiedText)
        {
            LocalizedText localText = new LocalizedText(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);

            if (LanguageManager.SplitLocalizableText(fullQualifiedText, out string serverName, ref textType, out string textGroup, out string textName))
            {
                await localText.ConfigLocalizedTextAsync(textType, textGroup, textName, serverName).ConfigureAwait(false);
            }
            else
            {
                await localText.ConfigLocalizedTextAsync(textType, fullQualifiedText).ConfigureAwait(false);
            }
            return localText;
        }

        public async Task<ILocalizedText> GetLocalizedTextAsync(TextType textType, string textGroup, string textName)
        {
            LocalizedText localText = new LocalizedText(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);
            await localText.ConfigLocalizedTextAsync(textType, textGroup, textName).ConfigureAwait(false);
            return localText;
        }

        public async Task<ILocalizedText> GetLocalizedTextAsync(string textGroup, string textName)
        {
            LocalizedText localText = new LocalizedText(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);
            await localText.ConfigLocalizedTextAsync(textGroup, textName).ConfigureAwait(false);
            return localText;
        }

        /// <summary>
        /// A null key yields an empty string. A key that is not localizable is used as the format
        /// itself, so literal text still gets its placeholders filled. Parameter values are
        /// converted concurrently, and the LCID picks both the format and the format provider.
        /// </summary>
        private static async Task<string> GetLocalizedTextAsync(string textKey, int lcid, IEnumerable<RemParameterValue> parameterValues, ILocalizationValuesService languageSystem)
        {
            if (textKey == null) return string.Empty;

            var localizedTextFormat = textKey;

            if (textKey.IsLocalizableTextKey())
            {
                localizedTextFormat = await languageSystem.GetLocalizedFormatAsync(lcid, textKey).ConfigureAwait(false);
            }

            var segments = TextFormatter.GetStringFragments(localizedTextFormat);

            if (parameterValues != null)
            {
                var parameterValuesArray = await Task.WhenAll(parameterValues.Select(pv => TextFormatter.ToFormattableParameterValueAsync(pv, languageSystem, lcid))).ConfigureAwait(false);
                return TextFormatter.GetText(segments, parameterValuesArray, languageSystem.GetFormatProvider(lcid));
            }
            else
            {
                return TextFormatter.GetText(segments, null, languageSystem.GetFormatProvider(lcid));
            }
        }

        /// <summary>
        /// Batch version of GetTextAsync: keys are indexed, their skeletons fetched in at most two
        /// batches, joined back by index, and paired with parameter lists by position. Results come
        /// back in key order because Task.WhenAll keeps the order of its input.
        /// </summary>
        public async Task<string[]> GetTextsAsync(TextType textType, IEnumerable<string> localizableTextKeys, IEnumerable<IEnumerable<RemParameterValue>> textParams)
        {
            var indexedTextKeys = localizableTextKeys
                .Select((key, index) => new IndexedData<(TextType textType, string key)>
                {
                    Index = index,
                    Data = (textType, key: key),
                })
                .ToArray();

            var textSkeletons = await GetIndexedTextSkeletonsAsync(indexedTextKeys).ConfigureAwait(false);

            var localizableTextsAndSkeletons = indexedTextKeys
                .Join(
                    textSkeletons,
                    x => x.Index,
                    x => x.Index,
                    (textKey, skeletons) => new Indexed_LocalizableText_Skeleton_Params { Index = textKey.Index, LocalizableText = textKey.Data.key, TextSkeleton = skeletons.Data }
                )
                .OrderBy(x => x.Index)
                .Zip(
                    (textParams ?? Enumerable.Empty<IEnumerable<RemParameterValue>>())
                        .Concat(Enumerable.Repeat<IEnumerable<RemParameterValue>>(null, indexedTextKeys.Length)),
                    (textKeyAndSkeleton, txtParam) =>
                    {
                        textKeyAndSkeleton.TextParams = txtParam;
                        return textKeyAndSkeleton;
                    }
                )
                .ToArray();

            // One values service is created for the whole batch and shared by every text's
            // formatting.
            var locValuesService = new LocalizationValuesService();
            locValuesService.Initialize(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);

            return await Task.WhenAll(localizableTextsAndSkeletons
                .OrderBy(x => x.Index)
                .Select(async (LanguageManager.Indexed_LocalizableText_Skeleton_Params values) =>
                {
                    // A missing skeleton falls back to the raw key; an invalid one returns its
                    // Skeleton, which for error skeletons is again the key.
                    if (values.TextSkeleton == null)
                    {
                        return values.LocalizableText;
                    }

                    if (values.TextSkeleton.Validation != TextKeyValidation.Valid)
                    {
                        return values.TextSkeleton.Skeleton;
                    }

                    // An array is reused as it is; any other sequence is copied once so
                    // recalculation and lookup see the same items.
                    var remParameterValues = (values.TextParams as RemParameterValue[]) ?? values.TextParams?.ToArray();

                    if (remParameterValues != null)
                    {
                        // Supplied values are recalculated for the current LCID before being
                        // matched against the skeleton's parameters.
                        await remParameterValues.RecalculateValuesAsync(locValuesService, CurrentLcid).ConfigureAwait(false);
                    }

                    var parameterValues = await values.TextSkeleton.Parameters.GetTextParameterValuesAsync(remParameterValues, locValuesService, CurrentLcid).ConfigureAwait(false);

                    return await GetTextFromTextSkeletonAsync(values.TextSkeleton, parameterValues, locValuesService).ConfigureAwait(false);
                }))
                .ConfigureAwait(false);
        }

        public async Task<string> GetTextAsync(TextType textType, string localizableTextKey, IEnumerable<RemParameterValue> textParams)
        {
            // Null or empty keys short-circuit to an empty string without any fetch.
            if (string.IsNullOrEmpty(localizableTextKey))
                return string.Empty;

            var textSkeleton = await GetTextSkeletonAsync(textType, localizableTextKey).ConfigureAwait(false);
            // Same fallbacks as in the batch path: the raw key for no skeleton, and the skeleton
            // text for an invalid one.
            if (textSkeleton == null)
            {
                return localizableTextKey;
            }
            else if (textSkeleton.Validation != TextKeyValidation.Valid)
            {
                return textSkeleton.Skeleton;
            }

            var locValuesService = new LocalizationValuesService();
            locValuesService.Initialize(RuntimeClient.LanguageManager, RuntimeClient.VariableManager);

            var remParameterValues = (textParams as RemParameterValue[]) ?? textParams?.ToArray();

            if (remParameterValues != null)
            {
                await remParameterValues.RecalculateValuesAsync(locValuesService, CurrentLcid).ConfigureAwait(false);
            }

            // Caller values are matched against the parameters declared by the skeleton, whose
            // list decides what reaches the formatter.
            var parameterValues = await textSkeleton.Parameters.GetTextParameterValuesAsync(remParameterValues, locValuesService, CurrentLcid).ConfigureAwait(false);

            return await GetTextFromTextSkeletonAsync(textSkeleton, parameterValues, locValuesService).ConfigureAwait(false);
        }

        /// <summary>
        /// Checks validity again because it is also called directly; a null formatter result is
        /// turned into an empty string.
        /// </summary>
        internal async Task<string> GetTextFromTextSkeletonAsync(ITextSkeleton textSkeleton, IEnumerable<RemParameterValue> textParams, LocalizationValuesService localizationValuesService)
        {
            if (textSkeleton.Validation != TextKeyValidation.Valid)
            {
                return textSkeleton.Skeleton;
            }

            var parameterValues = await TextFormatter.ToFormattableParameterValuesAsync(textParams, localizationValuesService, CurrentLcid).ConfigureAwait(false);

            string resultText = TextFormatter.GetText(textSkeleton.SegmentCollection, parameterValues, localizationValuesService.GetFormatProvider(CurrentLcid));

            return resultText ?? string.Empty;
        }

        /// <summary>
        /// Goes straight to the runtime client and bypasses textObjectCache.
        /// </summary>
        public Task<object> GetLocalizedValueAsync(int lcid, string localizableTextKey)
        {
            return RuntimeClient.GetServerValueAsync(lcid, localizableTextKey);
        }

        /// <summary>
        /// Parses a qualified key into server, type, group and name. Outputs start empty, so false
        /// results leave empty strings. The caller's textType survives unless the key overrides it.
        /// Whitespace returns false, and "@@" keys return false with the whole key as name.
        /// </summary>
        public static bool SplitLocalizableText(string fullQualifiedText, out string serverName, ref TextType textType, out string textGroup, out string textName)
        {
            serverName = string.Empty;
            textGroup = "";
            textName = "";

            if (string.IsNullOrWhiteSpace(fullQualifiedText))
                return false;

            if (fullQualifiedText.StartsWith("@@"))
            {
                textName = fullQualifiedText;
                return false;
            }

            // The '$' search starts after the first ':' or at position 0 when there is none.
            // Example: "@$Srv:$42" finds '$' at 6, giving server "Srv", type ServerSystem and name
            // "@$42"; "$42" gives an empty server and name "@$42".
            var dollarIndex = fullQualifiedText.IndexOf('$', fullQualifiedText.IndexOf(':') + 1);
            if (dollarIndex != -1)
            {
                var systemTextId = fullQualifiedText.Substring(dollarIndex + 1);
                // Only a digit right after the '$' marks a system text id; otherwise parsing
                // continues as an application key.
                if (systemTextId.Length > 0 && char.IsDigit(systemTextId[0]))
                {
                    var serverPart = fullQualifiedText;
                    if (serverPart.StartsWith("@", StringComparison.Ordinal))
                        serverPart = serverPart.Substring(1);
                    if (serverPart.StartsWith("$", StringComparison.Ordinal))
                        serverPart = serverPart.Substring(1);

                    var colonIndex = serverPart.IndexOf(':');
                    if (colonIndex >= 0)
                        serverName = serverPart.Substring(0, colonIndex);

                    textType = TextType.ServerSystem;
                    textName = "@$" + systemTextId;
                    return true;
                }
            }

            // Only one leading '@' is removed here; a leading '$' stays part of the text.
            if (fullQualifiedText[0] == '@')
                fullQualifiedText = fullQualifiedText.Remove(0, 1);

            // A server part always switches the type to ServerApplication; a "[Type]." prefix
            // after it can still override that.
            var serverSeparatorIndex = fullQualifiedText.IndexOf(":", StringComparison.Ordinal);
            if (serverSeparatorIndex >= 0)
            {
                serverName = fullQualifiedText.Substring(0, serverSeparatorIndex);
                fullQualifiedText = fullQualifiedText.Substring(serverSeparatorIndex + 1);
                textType = TextType.ServerApplication;
            }

            var textTypeEndIndex = fullQualifiedText.IndexOf("].", StringComparison.Ordinal);
            // Unknown names in brackets leave the text untouched, so the bracket part ends up in
            // the group.
            if (fullQualifiedText.StartsWith("[") && textTypeEndIndex >= 0)
            {
                var textTypeName = fullQualifiedText.Substring(1, textTypeEndIndex - 1);
                TextType? prefixTextType = null;
                switch (textTypeName)
                {
                    case "ClientApplication":
                        prefixTextType = TextType.ClientApplication;
                        break;
                    case "ServerApplication":
                        prefixTextType = TextType.ServerApplication;
                        break;
                    case "ClientSystem":
                        prefixTextType = TextType.ClientSystem;
                        break;
                    case "ServerSystem":
                        prefixTextType = TextType.ServerSystem;
                        break;
                }

                if (prefixTextType.HasValue)
                {
                    textType = prefixTextType.Value;
                    fullQualifiedText = fullQualifiedText.Substring(textTypeEndIndex + 2);
                }
            }

            // Drops a leading dot, as in "[ServerSystem]..Name", before splitting on the last dot.
            if (fullQualifiedText.Length > 0 && fullQualifiedText[0] == '.')
                fullQualifiedText = fullQualifiedText.Remove(0, 1);

            var lastDotIndex = fullQualifiedText.LastIndexOf('.');
            if (lastDotIndex >= 0)
            {
                textGroup = fullQualifiedText.Substring(0, lastDotIndex);
                textName = fullQualifiedText.Substring(lastDotIndex + 1);
            }
            else
            {
                textName = fullQualifiedText;
            }

            // Application texts live under the "Application" group: an empty group becomes
            // "Application" and other groups get the prefix once. Example:
            // "Srv:[ServerApplication].Menu.Open" yields server "Srv", group "Application.Menu",
            // name "Open".
            if (textType == default(TextType) || textType == TextType.ServerApplication)
            {
                if (string.IsNullOrEmpty(textGroup))
                {
                    textGroup = "Application";
                }
                else if (textGroup != "Application" && !textGroup.StartsWith("Application."))
                {
                    textGroup = "Application." + textGroup;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the key without server name or type prefix but keeps its leading run of '@'/'$'
        /// marks; unparseable keys come back unchanged. Example: "$Srv:Menu.Open" becomes
        /// "$Application.Menu.Open"; "@$Srv:$42" becomes "@$42" because system names already start
        /// with '@'.
        /// </summary>
        private static string WithoutServerNameAndTextType(string textKey)
        {
            if (string.IsNullOrWhiteSpace(textKey))
                return textKey;

            var textType = TextType.ClientApplication;
            if (SplitLocalizableText(textKey, out string serverName, ref textType, out string textGroup, out string textName))
            {
                var text = (string.IsNullOrEmpty(textGroup) ? string.Empty : textGroup + ".") + textName;
                if (text.StartsWith("@", StringComparison.Ordinal))
                    return text;

                return new string(textKey.TakeWhile(c => c == '@' || c == '$').ToArray()) + text;
            }

            return textKey;
        }
    }
}
namespace RaldeRen.Runtime.System.Language
{
    internal partial class LanguageManager
    {
        /// <summary>
        /// Dictionary whose string keys merge server name and text key into one composite. Example:
        /// ("Srv", "A.B") gives "$$$Srv###A.B"; the one-argument overload uses an empty server
        /// name.
        /// </summary>
        internal class TextSkeletonCollection : Dictionary<string, TextSkeleton>
        {
            internal static string GetInternalKey(string textKey)
            {
                return GetInternalKey(string.Empty, textKey);
            }

            internal static string GetInternalKey(string serverName, string textKey)
            {
                return string.Format("$$${0}###{1}", serverName, textKey);
            }
        }

        /// <summary>
        /// Carries a key's original position through grouping, batching and joining so results can
        /// be put back in input order.
        /// </summary>
        private class IndexedData<T>
        {
            public int Index;
            public T Data;
        }

        /// <summary>
        /// Result of a successful lookup, so its Validation is always Valid; failures are
        /// represented by ErrorTextSkeleton through InvalidTextKey or NoText.
        /// </summary>
        internal class TextSkeleton : ITextSkeleton
        {
            public string Skeleton { get; internal set; }

            public string Params { get; internal set; }

            public IParameter[] Parameters { get; internal set; }

            public RaldeRen.Runtime.FormatingText.TextSegment[] SegmentCollection { get; internal set; }

            public TextKeyValidation Validation => TextKeyValidation.Valid;

            internal static ITextSkeleton InvalidTextKey(string textKey)
            {
                return new ErrorTextSkeleton
                {
                    TextKey = textKey, Validation = TextKeyValidation.InvalidKey,
                };
            }

            internal static ITextSkeleton NoText(string textKey)
            {
                return new ErrorTextSkeleton
                {
                    TextKey = textKey, Validation = TextKeyValidation.NoText,
                };
            }
        }

        /// <summary>
        /// Stands in for a failed lookup: Skeleton echoes the key so callers returning Skeleton
        /// show the key itself. Segments are rebuilt from the key on each access, and there are no
        /// parameters.
        /// </summary>
        internal class ErrorTextSkeleton : ITextSkeleton
        {
            internal string TextKey { get; set; }

            public string Skeleton => TextKey;

            public string Params => null;

            public IParameter[] Parameters => null;

            public RaldeRen.Runtime.FormatingText.TextSegment[] SegmentCollection => RaldeRen.Runtime.FormatingText.TextFormatter.GetSegmentErrorCollection(TextKey);

            public TextKeyValidation Validation { get; internal set; }
        }

        /// <summary>
        /// Per-key working record in GetTextsAsync; TextParams stays null when no list was supplied
        /// for that position.
        /// </summary>
        private class Indexed_LocalizableText_Skeleton_Params
        {
            public int Index;
            public ITextSkeleton TextSkeleton;
            public string LocalizableText;
            public IEnumerable<RemParameterValue> TextParams;
        }
    }
}
