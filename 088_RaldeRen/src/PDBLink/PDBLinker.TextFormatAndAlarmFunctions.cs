/*
 * Implements PDBLinker's text format, font, running form and alarm operations. Most server-bound
 * methods pass a server alias and a lambda to CallServerAdapterFunctionAsync, which hands the
 * lambda the remote interface and client information. Client text formats are changed locally in
 * runtimeLanguages, a per-language map keyed by LCID. Each affected language is processed
 * concurrently through Task.WhenAll, and the per-language booleans are combined with All. Running
 * form changes are sent to every connected runtime proxy, and a failure on one proxy does not stop
 * the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClauseBuilder = RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.Extensions;
using RaldeRen.RemoteService;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.Runtime.RuntimeFile;

namespace RaldeRen.PDBLink
{
    public partial class PDBLinker : IPDBLinkRun, IPDBLinkBase, IPDBLinkEvents, IPDBLinkEventForwarder
    {
        /// <summary>
        /// Requests the localized value of a single key in the current Language and returns its
        /// first element, or null when the adapter result is null or empty.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public async Task<object> GetServerValueAsync(string serverAlias, string parameterKey)
        {
            var result = await this.CallServerAdapterFunctionAsync(serverAlias,
                (remIf, ci) => remIf.GetLocalizedValuesAsync(ci, Language, new[] { parameterKey }), functionName: nameof(GetServerValueAsync)).ConfigureAwait(false);
            return result?.FirstOrDefault();
        }

        /// <summary>
        /// Chooses among five cases from which arguments are empty. With no LCIDs and some keys,
        /// the keys are removed from every runtime language. With neither, every language is
        /// cleared. With LCIDs but no keys, only those languages are cleared. With equal-length
        /// arrays, keys are removed pairwise. Any other combination logs an error and changes
        /// nothing.
        /// </summary>
        public async Task<bool> ResetClientTextFormatsAsync(string[] textKeys, int[] lcids, bool saveChanges)
        {
            bool[] results;
            // A null LCID array counts as empty, so it selects all runtime languages, not none.
            if (lcids.IsNullOrEmpty())
            {
                if (textKeys.IsNotNullOrEmpty())
                    results = await Task.WhenAll(runtimeLanguages.Select(async rtLng =>
                    {
                        // RemoveTextsAsync yields one boolean per step, and a language counts as
                        // successful only if all of them are true. The callback turns the reported
                        // level into an NLog level for SystemLog.
                        return (await rtLng.Value.RemoveTextsAsync(textKeys, saveChanges, (level, text) =>
                        {
                            SystemLog(PDBEventSource.Text, level.ToLogLevel(), text);
                        }, CancellationToken.None).ConfigureAwait(false)).All(x => x);
                    })).ConfigureAwait(false);
                else results = await Task.WhenAll(runtimeLanguages.Select(async rtLng => await rtLng.Value.ClearAsync(CancellationToken.None).ConfigureAwait(false))).ConfigureAwait(false);
            }
            else if (textKeys.IsNullOrEmpty())
                results = await Task.WhenAll(lcids.Select(async lcid =>
                {
                    // An unknown LCID fails only its own entry, and the listed languages that are
                    // defined are still cleared.
                    if (!runtimeLanguages.TryGetValue(lcid, out var rtFiles))
                    {
                        SystemLog(PDBEventSource.Text, NLog.LogLevel.Error, $"Cannot reset runtime text formats. Language {lcid} is not defined.");
                        return false;
                    }
                    return await rtFiles.ClearAsync(CancellationToken.None).ConfigureAwait(false);
                })).ConfigureAwait(false);
            else if (lcids.Length == textKeys.Length)
                results = await Task.WhenAll(lcids.Zip(textKeys, (i, s) => (i, s)).GroupBy(tuple => tuple.i, tuple => tuple.s).Select(async texts =>
                {
                    // The arrays are paired by position and grouped by LCID. For example, LCIDs
                    // [1031, 1033, 1031] with keys ["A", "B", "C"] give 1031 → [A, C] and 1033 →
                    // [B], so each language is called once.
                    if (!runtimeLanguages.TryGetValue(texts.Key, out var rtFiles))
                    {
                        SystemLog(PDBEventSource.Text, NLog.LogLevel.Error, $"Cannot reset runtime text format of '{texts.ArrayToString(",", t => t)}'. Language {texts.Key} is not defined.");
                        return false;
                    }
                    return (await rtFiles.RemoveTextsAsync(texts.ToArray(), saveChanges, (level, text) =>
                    {
                        SystemLog(PDBEventSource.Text, level.ToLogLevel(), text);
                    }, CancellationToken.None).ConfigureAwait(false)).All(x => x);
                })).ConfigureAwait(false);
            else
            {
                // This is reached when both arrays are non-empty but differ in length, so the keys
                // cannot be paired with languages.
                SystemLog(PDBEventSource.Text, NLog.LogLevel.Error, $"ResetLocalizedFormatsAsync failed, invalid parameter languages:{lcids.ArrayToString(",", i => i.ToString())}, keys:{textKeys.ArrayToString(",", i => i)}");
                return false;
            }
            // If runtimeLanguages is empty, WhenAll yields an empty array and the method returns
            // true.
            return results.All(x => x);
        }

        /// <summary>
        /// Flattens the input into (Lcid, TextKey, Format) triples grouped by language. For
        /// example, key T1 with formats for 1031 and 1033 plus key T2 with 1031 gives 1031 → [(T1,
        /// f), (T2, f)] and 1033 → [(T1, f)]. It returns false for a null input or when the project
        /// has no LanguageSystem, even if the input array is empty.
        /// </summary>
        public async Task<bool> ChangeClientTextFormatsAsync(RemChangedTextFormats[] formatInfos, bool saveChanges)
        {
            if (formatInfos == null)
                return false;
            var lang2TextsMap = formatInfos.SelectMany(fi => fi.LocalizedFormats.Select(fl => (fl.Lcid, fi.TextKey, fl.Format))).GroupBy(x => x.Lcid, lfi => (lfi.TextKey, lfi.Format)).ToArray();
            var languages = projectFile?.GetSystemOrDefault<LanguageSystem>();
            if (languages == null)
                return false;
            return (await Task.WhenAll(lang2TextsMap.Select(async (group) =>
            {
                // The group's LCID must be defined in the project's LanguageSystem. If it is not,
                // that group is logged and fails while the other groups proceed.
                var lcid = languages.Languages.GetValueOrDefault(group.Key);
                if (lcid == null)
                {
                    SystemLog(PDBEventSource.Text, NLog.LogLevel.Error, $"Cannot change format of '{group.ArrayToString(",", t => t.TextKey)}'. Language {group.Key} is not defined.");
                    return false;
                }
                // The runtime language is looked up by the Lcid of the project language entry, and
                // the group succeeds only if every result from AddOrModifyTextAsync is true.
                return (from r in await runtimeLanguages[lcid.Lcid].AddOrModifyTextAsync(@group.ToArray(), saveChanges, (level, text) =>
                 {
                     SystemLog(PDBEventSource.Text, level.ToLogLevel(), text);
                 }, CancellationToken.None).ConfigureAwait(false)
                        select r).All(r => r);
            })).ConfigureAwait(false)).All(t => t);
        }

        /// <summary>
        /// The whole change set goes to the named server unchanged, and the server's boolean is
        /// returned as is.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public Task<bool> ChangeServerTextFormatsAsync(string strServer, RemChangedTextFormats[] changedTextFormats,
            bool bSaveSettings) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ChangeTextFormatsAsync(ci, changedTextFormats, bSaveSettings), functionName: nameof(ChangeServerTextFormatsAsync));

        /// <summary>
        /// Unlike the client variant, the key and LCID arrays are passed through without local
        /// validation or grouping.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.TextFunctions)]
        public Task<bool> ResetServerTextFormatsAsync(string strServer, string[] textKeys,
            int[] lcids, bool bSaveSettings) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ResetTextFormatsAsync(ci, textKeys, lcids, bSaveSettings), functionName: nameof(ResetServerTextFormatsAsync));

        /// <summary>
        /// Copies the localized font for the current Language and font class into a new PDBFont. It
        /// returns null when there is no project file, no LanguageSystem, or no font for that
        /// class.
        /// </summary>
        public PDBFont GetFont(string fontClassName)
        {
            var languages = projectFile?.GetSystemOrDefault<LanguageSystem>();
            return languages?.GetLocalizedFont(Language, fontClassName)?
                .Let(font => new PDBFont
                {
                    bBold = font.Bold,
                    bItalic = font.Italic,
                    ftSize = font.Size,
                    strFamily = font.FontName,
                    bStrike = font.Strikeout,
                    bUnderline = font.Underline,
                    strName = font.Name
                });
        }

        /// <summary>
        /// Marks the form's group as active on each connected runtime proxy. The returned task is
        /// not awaited, so the catch block only sees exceptions raised while the call is being
        /// started.
        /// </summary>
        public void AddRunningForm(string strForm)
        {
            // Disconnected proxies are skipped. An exception from one proxy goes to
            // HandleRuntimeException and the loop moves on to the next proxy.
            foreach (var proxy in runtimeProxies)
            {
                if (proxy.IsConnected)
                {
                    try
                    {
                        proxy.Server.ChangeGroupActivationAsync(Settings.GetClientInformation(), strForm, true);
                    }
                    catch (Exception e)
                    {
                        HandleRuntimeException(proxy, nameof(AddRunningForm), e);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddRunningForm but sends false, so the form's group is deactivated on each
        /// connected proxy.
        /// </summary>
        public void RemoveRunningForm(string strForm)
        {
            foreach (var proxy in runtimeProxies)
            {
                if (proxy.IsConnected)
                {
                    try
                    {
                        proxy.Server.ChangeGroupActivationAsync(Settings.GetClientInformation(), strForm, false);
                    }
                    catch (Exception e)
                    {
                        HandleRuntimeException(proxy, nameof(RemoveRunningForm), e);
                    }
                }
            }
        }

        /// <summary>
        /// Alarm class definitions are returned as the stream produced by the named server.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<IReadOnlyStream<RemAlarmClass>> GetAlarmClassesAsync(string strServer) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetAlarmClassesAsync(ci), functionName: nameof(GetAlarmClassesAsync));

        /// <summary>
        /// Alarm groups are fetched the same way as alarm classes, through the server adapter.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<IReadOnlyStream<RemAlarmGroup>> GetAlarmGroupsAsync(string strServer) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetAlarmGroupsAsync(ci), functionName: nameof(GetAlarmGroupsAsync));

        /// <summary>
        /// Alarm definitions are fetched the same way as alarm classes, through the server adapter.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<IReadOnlyStream<RemAlarmDef>> GetAlarmDefsAsync(string strServer) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.GetAlarmDefsAsync(ci), functionName: nameof(GetAlarmDefsAsync));

        /// <summary>
        /// Completes at once without doing anything when GetServer finds no proxy for the alias.
        /// The function tracker is disposed when the task is returned, not when the connection
        /// finishes.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task ConnectToAlarmServerAsync(string serverAlias) =>
            GetServer(serverAlias)?.Let(s =>
            {
                using (GetServerProxyFunctionTracker(nameof(ConnectToAlarmServerAsync)))
                    return s.ConnectToAlarmServerAsync();
            }) ?? Task.CompletedTask;

        /// <summary>
        /// Raises an alarm by numeric ID. These state-changing alarm calls pass true as an extra
        /// adapter argument, which the read calls above do not pass.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> SetAlarmAsync(string strServer, uint ID, DateTime dtTimestamp, RemParameterValue[] parameters) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.SetAlarmByIdAsync(ci, ID, dtTimestamp, parameters), true, nameof(SetAlarmAsync));

        /// <summary>
        /// Same as the ID overload, but the alarm is identified by name.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> SetAlarmAsync(string strServer, string strName, DateTime dtTimestamp, RemParameterValue[] parameters) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.SetAlarmAsync(ci, strName, dtTimestamp, parameters), true, nameof(SetAlarmAsync));

        /// <summary>
        /// Clears a single alarm by numeric ID at the given timestamp.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ClearAlarmAsync(string strServer, uint ID, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ClearAlarmByIdAsync(ci, ID, dtTimestamp), true, nameof(ClearAlarmAsync));

        /// <summary>
        /// Clears a single alarm by name at the given timestamp.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ClearAlarmAsync(string strServer, string strName, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ClearAlarmAsync(ci, strName, dtTimestamp), true, nameof(ClearAlarmAsync));

        /// <summary>
        /// Passes a null filter, whereas the group and class variants below pass a clause that
        /// narrows the request.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ClearAlarmsAsync(string strServer, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.ClearAlarmsAsync(ci, dtTimestamp, null), true, nameof(ClearAlarmsAsync));

        /// <summary>
        /// Builds one clause, GroupFullName equals strName, and converts it to remote clauses so
        /// that only alarms of that group are cleared.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ClearAlarmGroupAsync(string strServer, string strName, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.ClearAlarmsAsync(ci, dtTimestamp,
                    ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmColumns>.Create()
                    .And(RaldeRen.Runtime.Filter.HistoricalAlarmColumns.GroupFullName)
                    .Equals(strName).ToRemClauses()), true, nameof(ClearAlarmGroupAsync));

        /// <summary>
        /// Same as ClearAlarmGroupAsync, but the clause tests ClassName.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> ClearAlarmClassAsync(string strServer, string strName, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.ClearAlarmsAsync(ci, dtTimestamp,
                    ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmColumns>.Create()
                    .And(RaldeRen.Runtime.Filter.HistoricalAlarmColumns.ClassName)
                    .Equals(strName).ToRemClauses()), true, nameof(ClearAlarmClassAsync));

        /// <summary>
        /// Acknowledges with a null filter, like ClearAlarmsAsync.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> AcknowledgeAlarmsAsync(string strServer, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.AcknowledgeAlarmsAsync(ci, dtTimestamp, null), true, nameof(AcknowledgeAlarmsAsync));
        
        /// <summary>
        /// Resolves the proxy itself and calls CallServerAdapterFunctionCore, because the remote
        /// method returns no value. Unlike ConnectToAlarmServerAsync, the function tracker stays
        /// open until the remote call has finished.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public async Task ResetAcknowledgedAlarmsAsync(string strServer, RemClause[] filter)
        {
            var proxy = GetServer(strServer);
            using (GetServerProxyFunctionTracker(nameof(ResetAcknowledgedAlarmsAsync)))
                await CallServerAdapterFunctionCore(proxy,
                    async (remIf, ci) =>
                    {
                        await remIf.ResetAcknowledgedAlarmsAsync(ci, filter).ConfigureAwait(false);
                        // The constant true only satisfies the boolean-returning delegate, and the
                        // result is discarded.
                        return true;
                    }, true, false, nameof(ResetAcknowledgedAlarmsAsync)).ConfigureAwait(false);
        }

        /// <summary>
        /// Acknowledges only alarms whose GroupFullName equals strName.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> AcknowledgeAlarmGroupAsync(string strServer, string strName, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.AcknowledgeAlarmsAsync(ci, dtTimestamp,
                    ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmColumns>.Create()
                    .And(RaldeRen.Runtime.Filter.HistoricalAlarmColumns.GroupFullName)
                    .Equals(strName).ToRemClauses()), true, nameof(AcknowledgeAlarmGroupAsync));

        /// <summary>
        /// Acknowledges only alarms whose ClassName equals strName.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> AcknowledgeAlarmClassAsync(string strServer, string strName, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer,
                (remIf, ci) => remIf.AcknowledgeAlarmsAsync(ci, dtTimestamp,
                    ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmColumns>.Create()
                    .And(RaldeRen.Runtime.Filter.HistoricalAlarmColumns.ClassName)
                    .Equals(strName).ToRemClauses()), true, nameof(AcknowledgeAlarmClassAsync));

        /// <summary>
        /// Acknowledges one alarm by ID. Note that the timestamp is the fourth argument of
        /// AcknowledgeAlarmByIdAsync, after an explicit null.
        /// </summary>
        [ServerProxyTraceSource(Group = ServerProxyTraceGroups.AlarmFunctions)]
        public Task<bool> AcknowledgeAlarmAsync(string strServer, uint ID, DateTime dtTimestamp) =>
            this.CallServerAdapterFunctionAsync(strServer, (remIf, ci) => remIf.AcknowledgeAlarmByIdAsync(ci, ID, null, dtTimestamp), true, nameof(AcknowledgeAlarmAsync));
    }
}
