/*
 * Forwards variable, unit, property and localized-text requests from the linker to a named server
 * through CallServerAdapterFunctionAsync. Most single-item methods wrap their argument in a
 * one-element array and return the first element of the reply. Two bulk lookups, full variable
 * infos and server text objects, share one collector per adapter and method key, kept in
 * multiRequestCollectors and created on first use. Language reads and writes Settings.CurrentLcid
 * and saves changes through SetClientConfigParameter into the runtime object file. Client text
 * lookups try the project's LanguageSystem first and fall back to the default server only when
 * IsSingleProject is true.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.FormatingText;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using NLog;

namespace RaldeRen.PDBLink
{
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {
        /// <summary>
        /// Splits the skeleton into fragments and turns each key parameter into a fixed-value
        /// parameter whose Index is its position and whose Name is that position as text. Two
        /// parameters therefore get the names "0" and "1". The values are made formattable in the
        /// current Language before the fragments are joined.
        /// </summary>
        private async Task<string> FormatClientLogTextAsync(string strTextSkeleton, object[] keyParams)
        {
            var textSegments = TextFormatter.GetStringFragments(strTextSkeleton).ToArray();
            // A null keyParams gives a zero-length array, so the loop does not run and the
            // formatter receives no parameters.
            var parameters = new RemParameterValue[keyParams?.Length ?? 0];
            for (int index = 0; index < parameters.Length; index++)
            {
                if (keyParams != null)
                    parameters[index] = new RemValueParameterValue
                    {
                        Parameter = new RemFixedValueParameter
                        {
                            Index = index,
                            Name = index.ToString()
                        },
                        Value = keyParams[index]
                    };
            }
            return TextFormatter.GetText(textSegments,
                await TextFormatter.ToFormattableParameterValuesAsync(parameters, null, Language).ConfigureAwait(false), null, 0);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<string> GetItemNameAsync(string strServer, uint hItem)
        {
            var result = await CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetVariableNamesAsync(ci, new[] { hItem }), false).ConfigureAwait(false);
            // Returns null when the reply is null or empty.
            return result?.FirstOrDefault();
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<uint> GetItemHandleAsync(string strServer, string strName)
        {
            var result = await CallServerAdapterFunctionAsync(strServer,
                 (remIf, ci) => remIf.GetVariableHandlesAsync(ci, new[] { strName }), false).ConfigureAwait(false);
            // A null reply and an empty reply both come back as handle 0.
            return (uint)(result?.FirstOrDefault() ?? 0);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<RemVariableTypeInfo> GetVariableTypeInfoAsync(string strServer, string strName)
        {
            var results = await CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetVariableTypeInfosAsync(ci, new[] { strName }), false).ConfigureAwait(false);
            return results?.FirstOrDefault();
        }
        
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemVariableInfo[]> GetFullVariableInfosAsync(string serverAlias, string[] variableFullNames)
        {
            // GetOrAdd keys on the tuple (adapter, "GetFullVariableInfoAsync"), so each adapter
            // gets its own collector for this call and later calls reuse it. The factory receives
            // that key, which makes Item1 the adapter and Item2 the method name. The cast succeeds
            // only if the stored entry was built with the same type arguments, so this key string
            // must not be reused with other element types. InvokeAsync gets the client info as the
            // leading argument and a copy of the name array.
            return CallServerAdapterFunctionAsync(serverAlias, (serverAdapter, ci) => 
                ((MultiRequestCollector<
                    IServerAdapter,
                    string,
                    RemVariableInfo
                >)multiRequestCollectors.GetOrAdd(
                    (serverAdapter, "GetFullVariableInfoAsync"),
                    p => new MultiRequestCollector<
                        IServerAdapter,
                        string,
                        RemVariableInfo
                    >(p.Item1, p.Item2, 5000)
                ))
                    .InvokeAsync(new object[] { ci }, variableFullNames.ToArray()),
                false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<object> GetPropertyAsync(string strServer, uint hItem, string strProperty)
        {
            // Asks for one property of one handle and returns the first value, or null when the
            // reply is null or empty.
            var result = await CallServerAdapterFunctionAsync(strServer,
                    (remIf, ci) => remIf.GetPropertiesAsync(ci, new[] { hItem }, strProperty), false).ConfigureAwait(false);
            return result?.FirstOrDefault();
        }
        
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemAttachResult> AttachVariablesAsync(string strServer, uint[] variableHandles)
        {
            // The handle array is passed to the server adapter as given, with no copying or
            // filtering.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.AttachVariablesAsync(ci, variableHandles), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemReadVariableValuesResult> AttachAndReadAsync(string strServer, uint[] variableHandles)
        {
            // Attaches and reads in one server call instead of calling AttachVariablesAsync and
            // then ReadVariableValuesAsync.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.AttachAndReadAsync(ci, variableHandles), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemDetachResult> DetachVariablesAsync(string strServer, uint[] hItems)
        {
            // Detaches the given handles in a single call, mirroring AttachVariablesAsync.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.DetachVariablesAsync(ci, hItems), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemReadVariableValuesResult> ReadVariableValuesAsync(string strServer, uint[] hItems, bool bAvoidCache)
        {
            // bAvoidCache is passed through, and the fourth argument is always true here.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.ReadVariableValuesAsync(ci, hItems, bAvoidCache, true), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemWriteVariableValuesResult> WriteVariableValuesAsync(string strServer, RemValueHandle[] valueHandles)
        {
            // This is the only call in this file that passes true as the last argument to
            // CallServerAdapterFunctionAsync.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.WriteVariableValuesAsync(ci, valueHandles, true), true);
        }

        /// <summary>
        /// The true flag on Obsolete turns any compiled call into an error. The body makes the same
        /// adapter call as ReadVariableValuesAsync.
        /// </summary>
        [Obsolete("This method will be removed in further version. Please use ReadVariableValuesAsync method instead.", true)]
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemReadVariableValuesResult> AsyncRead(string strServer, uint[] hItems, bool bAvoidCache)
        {
            return CallServerAdapterFunctionAsync(strServer,
                (adapter, clientInfo) => adapter.ReadVariableValuesAsync(clientInfo, hItems, bAvoidCache, true), false);
        }

        /// <summary>
        /// The true flag on Obsolete makes this method uncallable from compiled code.
        /// </summary>
        [Obsolete("This method will be removed in further version. Please use WriteVariableValuesAsync method instead.", true)]
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public Task<RemWriteVariableValuesResult> AsyncWrite(string strServer, RemValueHandle[] valueHandles)
        {
            return CallServerAdapterFunctionAsync(strServer,
                (adapter, clientInfo) => adapter.WriteVariableValuesAsync(clientInfo, valueHandles, true), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<string> GetItemAddressAsync(string strServer, uint hItem)
        {
            var result = await CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetVariableAddressesAsync(ci, new[] { hItem }), false).ConfigureAwait(false);

            // Returns null when the reply is null or empty.
            return result?.FirstOrDefault();
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.KernelFunctions)]
        public async Task<bool> SetItemAddressAsync(string strServer, uint hItem, string strAddress)
        {
            // Sends a single handle-and-address pair.
            var result = await CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.SetVariableAddressesAsync(ci, new[] { new RemHandleWithAddress { VariableHandle = hItem, Address = strAddress } }), false).ConfigureAwait(false);

            // Returns false when the reply is null or empty, as well as when the server reports
            // false.
            return result?.FirstOrDefault() ?? false;
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UnitFunctions)]
        public Task<int> GetUnitClassIdAsync(string strServer, string strName)
        {
            // Passes the unit name straight to the adapter and returns its class id.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetUnitClassIdAsync(ci, strName), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UnitFunctions)]
        public Task<RemUnit> GetUnitAsync(string strServer, int unitId, int switchId)
        {
            // Both the unit id and the switch id are forwarded unchanged.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetUnitAsync(ci, unitId, switchId), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UnitFunctions)]
        public Task<RemUnitClassSwitchInfo> GetUnitClassSwitchInfoAsync(string strServer, int unitId)
        {
            // Returns the switch information for the given unit id as the adapter supplies it.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetUnitClassSwitchInfoAsync(ci, unitId), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UnitFunctions)]
        public Task<RemUnitClass> GetDisplayUnitFromItemAsync(string strServer, string strItem)
        {
            // Returns the display unit class for the item name.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetDisplayUnitClassAsync(ci, strItem), false);
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.UnitFunctions)]
        public Task<RemUnitClass> GetProcessUnitFromItemAsync(string strServer, string strItem)
        {
            // Returns the process unit class for the item name, the counterpart of
            // GetDisplayUnitFromItemAsync.
            return CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.GetProcessUnitClassAsync(ci, strItem), false);
        }

        public void FireValueChange(PDBValueChangeEventArgs e)
        {
            // Events without a ChangedValues list are dropped, and no subscriber sees them.
            if (e.ChangedValues == null)
                return;
            // The null-conditional skips the raise when nobody has subscribed.
            InvokeSynchronized(() => ValueChangeEvent?.Invoke(this, e));
        }

        /// <summary>
        /// The expression must be a direct property access such as c =&gt; c.CurrentLcid. Any other
        /// shape returns without doing anything. When runtimeObjectFile is null, Configuration is
        /// not changed either.
        /// </summary>
        public void SetClientConfigParameter<T>(Expression<Func<ClientConfig, T>> getPropertyExpression, T value)
        {
            if (runtimeObjectFile != null)
            {
                var pBody = getPropertyExpression.Body as MemberExpression;
                if (pBody == null)
                    return;
                var pMember = pBody.Member as PropertyInfo;
                if (pMember == null)
                    return;

                // Sets the in-memory Configuration first, then records the change in the runtime
                // object file and saves it. GetSetMethod returns only a public setter, so the
                // property needs one.
                pMember.GetSetMethod().Invoke(Configuration, new object[] { value });
                runtimeObjectFile.Change(Configuration, pBody.Member.Name, value);
                runtimeObjectFile.Save();
            }
        }

        public int Language
        {
            get { return Settings.CurrentLcid; }
            set
            {
                // Writes only on a real change, so assigning the current LCID does not save the
                // file again.
                if (Settings.CurrentLcid != value)
                {
                    Settings.CurrentLcid = value;
                    SetClientConfigParameter(c => c.CurrentLcid, value);
                }
            }
        }

        public string GetLCIDDescription(int lcid)
        {
            try
            {
                // Returns the culture's native name for a known LCID.
                return (RaldeRenCultureInfo.GetCultureInfo(lcid)).NativeName;
            }
            catch (Exception)
            {
                // Any failure falls back to the number in invariant digits, so 99999 yields
                // "99999".
                return lcid.ToString(CultureInfo.InvariantCulture);
            }
        }

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public async Task<Tuple<int[], string[]>> GetProjectLanguagesAsync()
        {
            // Both arrays start empty, so with no project languages and no server languages the
            // result is a pair of empty arrays.
            int[] nLciDs = new int[0];
            string[] strNames = new string[0];
            var pLanguages = projectFile?.GetSystemOrDefault<LanguageSystem>();
            if (pLanguages != null)
            {
                // Copies in list order, so nLciDs[i] and strNames[i] describe the same language.
                int nCount = pLanguages.Languages.Count;
                nLciDs = new int[nCount];
                strNames = new string[nCount];
                for (int i = 0; i < nCount; i++)
                {
                    var pDef = pLanguages.Languages[i];
                    nLciDs[i] = pDef.Lcid;
                    strNames[i] = pDef.Name;
                }
            }

            // The default server is always asked as well, even when the project already supplied
            // languages.
            var langInfo = await CallServerAdapterFunctionAsync(Configuration.DefaultServerName,
                (remIf, ci) => remIf.GetLanguageInformationAsync(ci), false).ConfigureAwait(false);

            // A non-empty server list replaces the project list completely. The two lists are
            // never merged.
            if (langInfo?.Languages != null && langInfo.Languages.Length != 0)
            {
                var languageDefinitions = await CallServerAdapterFunctionAsync(Configuration.DefaultServerName,
                    (remIf, ci) => remIf.GetLanguageDefinitionsAsync(ci, langInfo.Languages), false).ConfigureAwait(false);

                nLciDs = langInfo.Languages;
                // The names array is null when the definitions reply is null, while the LCIDs are
                // still taken from the server.
                strNames = languageDefinitions?.Select(ld => ld.Name).ToArray();
            }

            return Tuple.Create(nLciDs, strNames);
        }

        public async Task<string> GetClientTextFormatAsync(int lcid, string localizableTextKey)
        {
            if (projectFile != null)
            {
                var pLanguages = projectFile.GetSystemOrDefault<LanguageSystem>();
                // A LanguageSystem that does not define this LCID is skipped, so its format is not
                // used.
                if (pLanguages?.Languages.GetValueOrDefault(lcid) != null)
                    return await pLanguages.GetLocalizedFormatAsync(lcid, localizableTextKey, CancellationToken.None).ConfigureAwait(false);
            }

            // The server is used only as a fallback in single-project mode. Otherwise an undefined
            // LCID gives null.
            if (IsSingleProject)
                return await GetServerTextFormatAsync(Configuration.DefaultServerName, lcid, localizableTextKey).ConfigureAwait(false);

            return null;
        }

        public async Task<RemLocalizedTextObject[]> GetClientTextObjectsAsync(int lcid, IEnumerable<string> localizableTextKeys)
        {
            // Project texts take precedence: in a single-project setup the server lookup below
            // runs only when the project does not define this LCID.
            RemLocalizedTextObject[] result = null;
            // Without a project file the project lookup is skipped entirely.
            if (projectFile != null)
            {
                var pLanguages = projectFile.GetSystemOrDefault<LanguageSystem>();
                // The keys are resolved concurrently, and Task.WhenAll keeps the result order
                // equal to the key order, so each FullTextKey still matches its own key.
                if (pLanguages?.Languages.GetValueOrDefault(lcid) != null)
                    result = await Task.WhenAll(
                        localizableTextKeys.Select(async crtKey => new RemLocalizedTextObject
                        {
                            TextFormat = await pLanguages.GetLocalizedFormatAsync(lcid, crtKey, CancellationToken.None).ConfigureAwait(false),
                            FullTextKey = crtKey
                        })).ConfigureAwait(false);
            }

            // The result stays null when neither source applies, and that null is returned to the
            // caller.
            if (result == null && IsSingleProject)
                result = await GetServerTextObjectsAsync(Configuration.DefaultServerName, lcid, localizableTextKeys).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Works like GetFullVariableInfosAsync but under its own key
        /// "GetLocalizedTextObjectsAsync", with the client info and the LCID as leading arguments.
        /// The keys are enumerated once through ToArray before being handed over.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public Task<RemLocalizedTextObject[]> GetServerTextObjectsAsync(string serverAlias, int lcid, IEnumerable<string> localizableTextKeys) => 
            CallServerAdapterFunctionAsync(serverAlias, (serverAdapter, clientInfo) =>
                ((MultiRequestCollector<
                    IServerAdapter,
                    string,
                    RemLocalizedTextObject
                >)multiRequestCollectors.GetOrAdd(
                    (serverAdapter, "GetLocalizedTextObjectsAsync"),
                    p => new MultiRequestCollector<
                        IServerAdapter,
                        string,
                        RemLocalizedTextObject
                    >(p.Item1, p.Item2, 5000)
                ))
                    .InvokeAsync(new object[] { clientInfo, lcid }, localizableTextKeys.ToArray()),
                false);

        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public async Task<string> GetServerTextFormatAsync(string serverAlias, int lcid, string localizableTextKey)
        {
            // A null or empty key returns an empty string without any server call, unlike the null
            // that comes back when the reply is empty.
            if (string.IsNullOrEmpty(localizableTextKey))
                return "";
            var result = await CallServerAdapterFunctionAsync(serverAlias,
                (remIf, ci) => remIf.GetLocalizedTextFormatsAsync(ci, lcid, new[] { localizableTextKey }), false).ConfigureAwait(false);
            // Returns the format of the single requested key, or null when the reply is null or
            // empty.
            return result?.FirstOrDefault();
        }
    }
}
