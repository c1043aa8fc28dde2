/*
 * Answers remote client requests about variable properties, engineering units, variable and
 * structure names, languages, localized texts and alarm registration by forwarding most work to
 * the calling client's communicator through TaskFromCommunicatorResult, InvokeInCommunicatorAsync
 * or SyncInvokeInCommunicator and wrapping the results in RemoteService types. Structure
 * information is fetched once through a communicator and cached in the shared structureInfo field,
 * which the name-listing methods read. Language queries are served from the languages and
 * systemLcid fields with no communicator round trip. Text edits and resets go through the caller's
 * communicator and are then broadcast with communicators.SendCallbackToOthers to the
 * TextFormatsChangedAction that other clients registered. Several definition queries return null
 * and some alarm operations throw NotSupportedException.
 */
using RaldeRen.Async;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectServerExtension.Runtime;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Mdb;
using RaldeRen.Server;

namespace RaldeRen.Runtime
{
	public partial class ServerAdapter : IExtendedAlarmHandling
    {
        /// <summary>
        /// The property name is parsed case-insensitively into VariableProperties. An unknown name
        /// yields null instead of a task, so callers must check for null before awaiting. Otherwise
        /// the result holds one value per entry of variableNames, in the same order.
        /// </summary>
        public Task<object[]> GetPropertiesAsync(RuntimeManagement.RemClientInformation clientInfo, uint[] variableNames, string propertyName)
        {
            VariableProperties property;
            if (!Enum.TryParse(propertyName, true, out property))
                return null;
            return TaskFromCommunicatorResult(clientInfo, (com) => variableNames.Select(name => com.GetProperty(name, property)).ToArray());
        }

        public Task<RemoteService.RemUnitClass> GetDisplayUnitClassAsync(RuntimeManagement.RemClientInformation clientInfo, string variableName)
        {
            // The name is resolved to an item handle first, because the unit lookup works on
            // handles. A unit id of 0 means the variable has no display unit class, and the task
            // result is null.
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                uint hItem = com.GetItemHandle(variableName);
                string displayUnit;
                var unitId = com.GetDisplayUnitFromHandle(hItem, out displayUnit);
                if (unitId != 0)
                {
                    // The text returned by GetDisplayUnitFromHandle is replaced by "@" plus the
                    // id, so unit id 12 gives the name "@12".
                    displayUnit = string.Format("@{0}", unitId);
                    string variable;
                    // GetUnitInfo returns the switch type as an int, which is cast straight to
                    // RemUnitClassSwitchType, and it returns the switch variable name through the
                    // out parameter.
                    var unitInfoType = com.GetUnitInfo(unitId, out variable);
                    return new RemoteService.RemUnitClass
                    {
                        Name = displayUnit,
                        VariableName = variable,
                        ID = unitId,
                        Type = (RemoteService.RemUnitClassSwitchType)unitInfoType
                    };
                }
                return null;
            });
        }

        public Task<RemoteService.RemUnitClass> GetProcessUnitClassAsync(RuntimeManagement.RemClientInformation clientInfo, string variableName)
        {
            // Same flow as the display unit lookup, but the unit name is kept exactly as
            // GetProcessUnitFromHandle returned it. A unit id of 0 still gives null.
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                uint hItem = com.GetItemHandle(variableName);
                string processUnit;
                var unitId = com.GetProcessUnitFromHandle(hItem, out processUnit);
                if (unitId != 0)
                {
                    string variable;
                    var unitInfoType = com.GetUnitInfo(unitId, out variable);
                    return new RemoteService.RemUnitClass
                    {
                        Name = processUnit,
                        VariableName = variable,
                        ID = unitId,
                        Type = (RemoteService.RemUnitClassSwitchType)unitInfoType
                    };
                }
                return null;
            });
        }

        public Task<int> GetUnitClassIdAsync(RuntimeManagement.RemClientInformation clientInfo, string unitName)
        {
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                return com.GetUnit(unitName);
            });
        }

        public Task<RemoteService.RemUnit> GetUnitAsync(RuntimeManagement.RemClientInformation clientInfo, int unitID, int switchID)
        {
            // The four point values, the decimal point count and the unit text are copied
            // unchanged from the communicator for the given unit and switch id pair.
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                double x1, x2, y1, y2;
                int decimalPoint;
                string unitText;
                com.GetUnitConversionValues(unitID, switchID,
                    out x1, out x2, out y1, out y2, out decimalPoint, out unitText);
                return new RemoteService.RemUnit
                {
                    DecimalPoint = decimalPoint,
                    UnitText = unitText,
                    X1 = x1,
                    X2 = x2,
                    Y1 = y1,
                    Y2 = y2
                };
            });
        }

        public Task<RemoteService.RemUnitClassSwitchInfo> GetUnitClassSwitchInfoAsync(RuntimeManagement.RemClientInformation clientInfo, int unitID)
        {
            // Unlike the unit class methods, this maps the raw type instead of casting it. A value
            // of -1 returns only Type set to -1, with VariableName left unset. A value of 1 maps
            // to String, and any other value, such as 0 or 2, maps to Decimal.
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                string variableName;
                var unitInfoType = com.GetUnitInfo(unitID, out variableName);
                if (unitInfoType == -1)
                {
                    return new RemoteService.RemUnitClassSwitchInfo
                    {
                        Type = (RemoteService.RemUnitClassSwitchType)(-1)
                    };
                }

                return new RemoteService.RemUnitClassSwitchInfo
                {
                    VariableName = variableName,
                    Type = unitInfoType == 1 ? RemoteService.RemUnitClassSwitchType.String :
                           RemoteService.RemUnitClassSwitchType.Decimal
                };
            });
        }

        private T UsingStructureInfo<T>(RuntimeManagement.RemClientInformation clientInfo, Func<Communicator.StructureInfo[], T> getData)
        {
            // Structure info is loaded lazily through the communicator and then kept for the life
            // of the adapter. It is never refreshed here. If the load returns null, the next call
            // tries again.
            if (structureInfo == null)
            {
                structureInfo = SyncInvokeInCommunicator(clientInfo, (com) =>
                {
                    return com.GetStructureInfos();
                });
            }
            if (structureInfo != null)
                return getData(structureInfo);
            // When no structure info is available, callers get default(T), which is null for the
            // string arrays requested in this file.
            return default(T);
        }

        public string[] GetVariableNames(RuntimeManagement.RemClientInformation clientInfo, RemVariablesFilter filter)
        {
            return UsingStructureInfo(clientInfo, (structInfos) =>
            {
                // The filter is applied at two levels: a structure must fit before its members are
                // looked at, and each member must fit as well. Member names are flattened in
                // structure order, and a name shared by two structures appears twice.
                return structInfos
                    .Where(structInfo => filter.Fits(structInfo))
                    .SelectMany(structInfo => structInfo.Members, (structInfo, varInfo) => new { structInfo, varInfo })
                    .Where(a => filter.Fits(a.varInfo))
                    .Select(a => a.varInfo.Name)
                    .ToArray();
            });
        }

        public string[] GetChannelNames(RuntimeManagement.RemClientInformation clientInfo)
        {
            // Channels and groups are not provided by this adapter, so callers get null rather
            // than an empty array.
            return null;
        }

        public string[] GetGroupNames(RuntimeManagement.RemClientInformation clientInfo)
        {
            return null;
        }

        public string[] GetStructureNames(RuntimeManagement.RemClientInformation clientInfo)
        {
            return UsingStructureInfo(clientInfo, (structInfos) =>
            {
                return structInfos
                    .Select(strct => strct.Name)
                    .ToArray();
            });
        }

        public RemVariableGroupDefinition GetGroupDefinition(RuntimeManagement.RemClientInformation clientInfo, string groupName)
        {
            // Definition lookups for groups, channels, variables and structures all return null.
            return null;
        }

        public RemChannelDefinition GetChannelDefinition(RuntimeManagement.RemClientInformation clientInfo, string channelName)
        {
            return null;
        }

        public RemVariableDefinition GetVariableDefinition(RuntimeManagement.RemClientInformation clientInfo, string variableName)
        {
            return null;
        }

        public RemStructureDefinition GetStructureDefinition(RuntimeManagement.RemClientInformation clientInfo, string structureName)
        {
            return null;
        }

        public Task ChangeGroupActivationAsync(RuntimeManagement.RemClientInformation clientInfo, string activationKey, bool active)
        {
            return InvokeInCommunicatorAsync<object>(clientInfo, com =>
            {
                // The activation key is treated as a running form name: activating adds it to the
                // communicator and deactivating removes it.
                if (active)
                    com.AddRunningForm(activationKey);
                else
                    com.RemoveRunningForm(activationKey);
                // Null is returned only so the lambda fits the generic object result.
                return null;
            });
        }

        public void ShowDiagnosticDriverWindow(RuntimeManagement.RemClientInformation clientInfo, string channelName)
        {
            throw new NotSupportedException("ShowDiagnosticDriverWindow");
        }

        public Task<RemLanguageDefinition[]> GetLanguageDefinitionsAsync(RuntimeManagement.RemClientInformation clientInfo, int[] lcid)
        {
            // Only cached languages whose Lcid appears in the request are returned, in the order
            // of the cache, and unknown ids are skipped. For example, cached 1031 and 1033 with a
            // request for 1033 and 1036 gives one definition, for 1033. If no languages are
            // cached, the result is null.
            return Task.FromResult(
                languages?
                    .Where((lang) => lcid.Contains(lang.Lcid))
                    .Select((lang) => new RemLanguageDefinition()
                    {
                        Lcid = lang.Lcid,
                        Name = lang.Name,
                        Locale = lang.Locale,
                        LocalizableName = lang.LocalizableName
                    }).ToArray());
        }

        public Task<RemLanguageInformation> GetLanguageInformationAsync(RuntimeManagement.RemClientInformation clientInfo)
        {
            return Task.FromResult(
                new RemLanguageInformation()
                {
                    SystemLanguage = this.systemLcid,
                    Languages = languages?.Select((lang) => lang.Lcid).ToArray(),
                    TimeZoneOffset = DateTimeOffset.Now.Offset
                });
        }

        public Task<int[]> GetLanguagesAsync(RuntimeManagement.RemClientInformation clientInfo)
        {
            return Task.FromResult(languages?.Select((lang) => lang.Lcid).ToArray());
        }

        public Task<bool> ChangeTextFormatsAsync(RuntimeManagement.RemClientInformation clientInfo, RemChangedTextFormats[] editedTexts, bool bSaveSettings)
        {
            return InvokeInCommunicatorAsync(clientInfo, com =>
            {
                // Each edited text is written separately, and its success flag is kept together
                // with the language ids it covered.
                var results = editedTexts.Select(editedText =>
                {
                    // Item1 holds the Lcid values and Item2 the formats. SetText receives them as
                    // two arrays.
                    var formats = editedText.LocalizedFormats
                        .Unzip(x => x.Lcid, y => y.Format);

                    var res = com.SetText(
                        editedText.TextKey,
                        0,
                        formats.Item1.ToArray(),
                        formats.Item2.ToArray(),
                        bSaveSettings);
                    return (formats.Item1, res);
                })
                .ToArray();

                // Only languages from successful writes are announced. For example, text A sets
                // 1031 and 1033 and succeeds, and text B sets 1033 and fails, giving [1031, 1033].
                int[] lcids = results
                    .Where(r => r.res)
                    .SelectMany(r => r.Item1)
                    .Distinct()
                    .ToArray();
                // The calling client is excluded from the broadcast, and clients without a
                // registered handler are skipped by the null-conditional call.
                communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.TextFormatsChangedAction?.Invoke(lcids));
                // The result is true only if every write succeeded. An empty request returns true
                // and broadcasts an empty array.
                return results.All((r) => r.res);
            });
        }

        public Task<bool> ResetTextFormatsAsync(RuntimeManagement.RemClientInformation clientInfo, string[] textKeys, int[] lcids, bool saveChanges)
        {
            if (textKeys.IsNotNullOrEmpty())
            {
                return InvokeInCommunicatorAsync(clientInfo, com =>
                {
                    // Every key is reset for the same lcids array, so the announced ids are either
                    // the distinct values of lcids or empty if no reset succeeded.
                    var results = textKeys.Select((textKey) => (lcids, com.ResetTextOfLanguages(textKey, lcids))).ToArray();
                    int[] lcidToSend = results.Where(r => r.Item2).SelectMany(r => r.Item1).Distinct().ToArray();
                    communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.TextFormatsChangedAction?.Invoke(lcidToSend));
                    // Unlike ChangeTextFormatsAsync, this succeeds if any single key was reset.
                    return results.Any(r => r.Item2);
                });
            }
            else
            {
                return InvokeInCommunicatorAsync(clientInfo, com =>
                {
                    // With no keys, null is passed as the key, and the requested lcids are
                    // broadcast whether or not the reset succeeded.
                    bool ret = com.ResetTextOfLanguages(null, lcids);
                    communicators.SendCallbackToOthers(clientInfo.ClientId, c => c.TextFormatsChangedAction?.Invoke(lcids));
                    return ret;
                });
            }
        }

        public Task<bool> RegisterTextFormatsChangedHandler(RuntimeManagement.RemClientInformation clientInfo, System.Action<int[]> textFormatsChangedAction)
        {
            return InvokeInCommunicatorAsync(clientInfo, com =>
            {
                // A single handler is stored per client communicator, so registering again
                // replaces the earlier one. The text broadcasts above invoke it for changes made
                // by other clients.
                com.TextFormatsChangedAction = textFormatsChangedAction;
                return true;
            });
        }

        public Task<bool> UnregisterTextFormatsChangedHandler(RuntimeManagement.RemClientInformation clientInfo)
        {
            return InvokeInCommunicatorAsync(clientInfo, com =>
            {
                // Clearing the handler makes the null-conditional broadcast skip this client.
                com.TextFormatsChangedAction = null;
                return true;
            });
        }

        public Task<RemLocalizedTextObject[]> GetLocalizedTextObjectsAsync(RuntimeManagement.RemClientInformation clientInfo, int lcid, string[] localizableTexts)
        {
            return InvokeInCommunicatorAsync(clientInfo, com =>
            {
                // GetTextSkeleton returns a validity flag, a format and the parameters as Item1 to
                // Item3. One object is produced per key, in input order.
                return localizableTexts.Select(localizableTextKey =>
                {
                    var textSkeleton = com.GetTextSkeleton(lcid, localizableTextKey);

                    return new RemLocalizedTextObject
                    {
                        Lcid = lcid,
                        FullTextKey = localizableTextKey,
                        IsValidKey = textSkeleton.Item1,
                        TextFormat = textSkeleton.Item2,
                        Parameters = textSkeleton.Item3
                    };
                }).ToArray();
            });
        }

        public Task<string[]> GetLocalizedTextFormatsAsync(RuntimeManagement.RemClientInformation clientInfo, int lcid, string[] localizableTextKeys)
        {
            return InvokeInCommunicatorAsync(clientInfo, com =>
            {
                return localizableTextKeys.Select(
                    key => com.GetTextSkeleton(lcid, key).Item2).ToArray();
            });
        }
        public Task<RemParameter[]> GetParameterFromTextKeyAsync(RuntimeManagement.RemClientInformation clientInfo, string localizableKey)
        {
            return TaskFromCommunicatorResult(clientInfo, (com) =>
            {
                // The client's CurrentLcid is used because this call takes no language argument.
                return com.GetTextSkeleton(clientInfo.CurrentLcid, localizableKey).Item3;
            });
        }

        public Task<object[]> GetLocalizedValuesAsync(RuntimeManagement.RemClientInformation clientInfo, int lcid, string[] localizableKeys)
        {
            // Each key is resolved on its own, and Task.WhenAll keeps the input positions, so a
            // key that cannot be resolved leaves null in its slot.
            return Task.WhenAll(localizableKeys.Select((key) =>
            {
                // Keys that are null or lack the attached-parameter prefix resolve to null.
                if (key?.StartsWith(PraefixAttachedParameterString) != true) return Task.FromResult<object>(null);

                // After the prefix the key must contain exactly one dot. For example, "A42.Speed"
                // splits into "A42" and "Speed", and "A42.a.b" gives three parts and resolves to
                // null.
                string[] alarmIdAndKey = key.Substring(PraefixAttachedParameterString.Length, key.Length - PraefixAttachedParameterString.Length).Split('.');
                if (alarmIdAndKey.Length != 2) return Task.FromResult<object>(null);
                // The first character of the id part is dropped before parsing, so "A42" gives 42.
                // A non-numeric remainder makes int.Parse throw, which faults the whole WhenAll.
                int alarmId = int.Parse(alarmIdAndKey[0].Substring(1));
                var attachedParameterKey = alarmIdAndKey[1];
                if (fixedFreeAlarmParameterLookup == null) return Task.FromResult<object>(null);
                Dictionary<string, LocalizableFreeAlarmParameter> paramDict;
                if (!fixedFreeAlarmParameterLookup.TryGetValue(alarmId, out paramDict))
                {
                    // If the alarm has no entry of its own, the parameters of its parent alarm are
                    // used. A parent id of 0 means there is none.
                    var parentAlarmId = SyncInvokeInCommunicator(clientInfo, com => com.GetParentAlarmId(alarmId));
                    if (parentAlarmId == 0 || !fixedFreeAlarmParameterLookup.TryGetValue(parentAlarmId, out paramDict))
                    {
                        return Task.FromResult<object>(null);
                    }
                }
                LocalizableFreeAlarmParameter localizableParam;
                if (!paramDict.TryGetValue(attachedParameterKey, out localizableParam))
                    return Task.FromResult<object>(null);
                object val;
                // A language missing from LocalizedValues gives null with no fallback. The default
                // language is only tried when the entry exists but holds null.
                if (!localizableParam.LocalizedValues.TryGetValue(lcid, out val))
                    return Task.FromResult<object>(null);
                // For example, with values {1031: null, 1033: "x"} and DefaultLcid 1033, a request
                // for 1031 returns "x" and a request for 1036 returns null. With DefaultLcid 0,
                // the null is returned as is.
                if (val != null || localizableParam.DefaultLcid == 0)
                    return Task.FromResult<object>(val);
                if (localizableParam.LocalizedValues.TryGetValue(localizableParam.DefaultLcid, out val))
                    return Task.FromResult<object>(val);
                return Task.FromResult<object>(null);
            }));
        }

        public Task<string[]> GetObjectKeysFromLocalizableTextsAsync(RuntimeManagement.RemClientInformation clientInfo, string[] textKeys)
        {
            throw new NotSupportedException("GetObjectKeyFromLocalizableText");
        }

        public void RegisterAlarmsChangeHandler(RaldeRen.RuntimeManagement.RemClientInformation clientInfo, Action<RaldeRen.RemoteService.RemAlarmStateInfo[]> registeredValuesChanged)
        {
            SyncInvokeInCommunicator(clientInfo, com =>
            {
                // The callback is handed to the communicator synchronously, and the 0 is only a
                // dummy result for SyncInvokeInCommunicator.
                com.ConnectToAlarmsystem(registeredValuesChanged);
                return 0;
            });
        }

        public Task UnregisterAlarmsChangeHandlerAsync(RuntimeManagement.RemClientInformation clientInfo)
        {
            // Completes immediately without calling the communicator.
            return Task.CompletedTask;
        }

        public async Task<IReadOnlyStream<RemAlarmStateInfo>> GetActiveAlarmsAsync(RuntimeManagement.RemClientInformation clientInfo)
        {
            // The stream is always empty, and since the method has no await, the task is already
            // complete when returned.
            return new ReadOnlyInMemoryStream<RemAlarmStateInfo>(new RemAlarmStateInfo[0]);
        }

        public Task<RemActivatedAlarmsResult> SetActivatedAlarmsAsync(RuntimeManagement.RemClientInformation clientInfo, RemAlarmStateInfo[] activatedAlarms, bool skipHistoricalEntries)
        {
            // Both alarm update calls throw synchronously instead of returning a faulted task.
            throw new NotSupportedException("SetActivatedAlarms is not supported by MDB runtime");
        }

        public Task<RemChangedAlarmsResult> ChangeActivatedAlarmsAsync(RuntimeManagement.RemClientInformation clientInfo, RemAlarmStateInfo[] alarmChanges, bool skipHistoricalEntries)
        {
            throw new NotSupportedException("ChangeActivatedAlarms is not supported by MDB runtime");
        }
    }
}
