/*
 * Caches alarm definitions under two keys, the numeric ID and the full name "group.name", and
 * turns raw alarm transfer records into either an active alarm tied to a cached definition or a
 * new alarm that carries its own class, group and text. Each public async method takes the
 * instance-wide async lock around its cache calls, so these compound steps do not interleave,
 * while the base class's lock guards each single cache call. Definitions created here on the fly
 * are named by the decimal alarm number, the name form that IsTransientAlarm looks up.
 */
using static RaldeRen.Server.Communicator;
using System;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Language;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Server;
using RaldeRen.Server.Interop;

namespace RaldeRen.Runtime
{
    internal class AlarmDataCache : DataCache<RemAlarmDef, uint>
    {
        /// <summary>
        /// Serializes this class's cache operations; it is held only around cache calls and never
        /// across the parameter awaits.
        /// </summary>
        private readonly AsyncLock asyncLock = new AsyncLock();

        protected override uint OnGetIndex(RemAlarmDef dataItem)
        {
            return dataItem.ID;
        }

        protected override string OnGetName(RemAlarmDef dataItem)
        {
            // Example: group "Plant.Line1" and name "Motor" give the cache name
            // "Plant.Line1.Motor".
            return GetAlarmFullName(dataItem.GroupFullName, dataItem.Name);
        }

        public static string GetAlarmFullName(string groupFullName, string name)
        {
            return groupFullName + "." + name;
        }

        internal bool IsTransientAlarm(int alarmId, string name, string className, string groupFullname, int param2)
        {
            // Example: alarmId 42 named "42" is transient when it is a "Systemalarm" whose param2
            // is also 42, or when "G.42" is already cached for group "G"; any name other than "42"
            // is never transient.
            return alarmId.ToString() == name &&
                   ((param2 == alarmId && className == "Systemalarm") || Contains(groupFullname + "." + name));
        }

        public async Task RemoveClosedAlarmsAsync(uint[] alarmIds)
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // IDs not in the cache are skipped, as Remove then just returns false.
                foreach (var alarmId in alarmIds)
                {
                    Remove(alarmId);
                }
            }
        }

        public async Task<(bool, RemAlarmDef)> TryAddAsync(Func<RemAlarmDef> asyncValueFunc, Func<RemAlarmDef, bool> validateFunc = null)
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // The factory runs synchronously while the lock is held; a definition for which
                // validateFunc returns true is not added, and without validateFunc every non-null
                // definition goes on to TryAdd.
                var alarmDef = asyncValueFunc();
                if (alarmDef == null || (validateFunc?.Invoke(alarmDef) ?? false))
                {
                    return (false, null);
                }

                // The definition is returned even when TryAdd gives false because its ID or full
                // name is already cached.
                return (TryAdd(alarmDef), alarmDef);
            }
        }

        public async Task<(bool, RemAlarmDef)> TryAddOrUpdateAsync(string groupFullName, string name, Func<RemAlarmDef> asyncValueFunc, Func<RemAlarmDef, RemAlarmDef> asyncUpdateFunc)
        {
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // An existing entry under the full name is passed to the update function, and a
                // null result removes it; otherwise the factory's definition is stored under the
                // name built from its own group and name. A null from either function yields
                // (false, null).
                var alarmDef = AddOrUpdate(
                    GetAlarmFullName(groupFullName, name),
                    _ => asyncValueFunc(),
                    (_1, _2, data) => asyncUpdateFunc(data));

                return (alarmDef != null, alarmDef);
            }
        }

        public async Task<RemAlarmStateInfo> AlarmTransferToRemAlarmAsync(ALARM_TRANSFER_3 alarm, TextParameterCollection texts, AlarmClass alarmClass, string groupFullName)
        {
            // Values are added in order: param1, param2, the custom parameters, then the message
            // text after the cache step.
            var storedParameterValues = new RemParameterValueCollection((ILocalizationValuesService)null);

            if (!string.IsNullOrEmpty(alarm.bstrParam1))
            {
                // When the stored param1 splits into a text ID and its values, the split text is
                // stored; otherwise the raw string is kept. An empty param1 is not set at all.
                var param1Text = StoredTextData.SplitParametersFromTextId(alarm.bstrParam1,
                    (textId, storedValues) => texts.GetParameterValues(textId, storedValues, null));

                if (param1Text != null)
                {
                    await storedParameterValues.SetParam1ValueAsync(param1Text).ConfigureAwait(false);
                }
                else
                {
                    await storedParameterValues.SetParam1ValueAsync(alarm.bstrParam1).ConfigureAwait(false);
                }
            }

            await storedParameterValues.SetParam2ValueAsync(alarm.lParam2);
            IntPtrExtensions.AddStoredParameterValues(storedParameterValues, alarm.vCustomParams);

            // Null when the message text cannot be split; both branches below then fall back to
            // the raw message text.
            LocalizableText storedText = StoredTextData.SplitParametersFromTextId(alarm.bstrMsgText,
                (textId, storedValues) => texts.GetParameterValues(textId, storedValues, null));

            bool isKnownAlarm;
            RemAlarmDef alarmDef;
            using (await asyncLock.LockAsync().ConfigureAwait(false))
            {
                // True for an alarm number already cached; an unknown number is added, and counts
                // as known, only when its class is named "Systemalarm", so a null class never adds
                // one. The new definition takes its attached parameters from the values collected
                // so far, which do not yet include the message text.
                isKnownAlarm = TryGetOrAddIf(
                    (uint)alarm.lAlarmNo,
                    (key, alaCls) => new RemAlarmDef
                    {
                        Class = alarmClass?.RemClass.Name,
                        AcknowledgeMode = alarmClass?.RemClass.AcknowledgeMode ?? default(RemAcknowledgeMode),
                        AttachedParameters = storedParameterValues
                            .Select<RemParameterValue, RemParameter>(parameterValue => (RemParameter)parameterValue.Parameter)
                            .ToArray(),
                        GroupFullName = groupFullName,
                        ID = key,
                        LowActive = false,
                        Name = key.ToString(),
                        Priority = alarm.lPriority
                    },
                    alarmClass,
                    alaCls => alaCls?.RemClass.Name == "Systemalarm",
                    out alarmDef);
            }

            if (isKnownAlarm)
            {
                if (storedText == null)
                {
                    await storedParameterValues.SetTextParameterValueAsync(alarm.bstrMsgText).ConfigureAwait(false);
                }
                else
                {
                    await storedParameterValues.SetTextParameterValueAsync(storedText).ConfigureAwait(false);
                }

                return new RemActiveCustomAlarm
                {
                    AlarmDefinition = alarmDef,
                    ParameterValues = storedParameterValues.ToArray(),
                    Machine = alarm.bstrMachine,
                    User = alarm.bstrUser,
                    State = IntPtrExtensions.KernelState2AlarmState(alarm.AMState),
                    ActivationCounter = alarm.lOccur,
                    AcknowledgeTime = alarm.dAckTime,
                    DeactivationTime = alarm.dLeftTime,
                    Timestamp = alarm.dArrivalTime,
                    ID = (uint)alarm.lAlarmNo
                };
            }

            // An unknown alarm carries its text as a text key, with the split values merged into
            // the collection, instead of as a text parameter as in the known branch.
            string alarmTextId = null;
            if (storedText != null)
            {
                alarmTextId = storedText.FullTextKey;
                if (storedText.ParameterValues != null)
                {
                    storedParameterValues.AddOrUpdateRange(storedText.ParameterValues);
                }
            }
            else
            {
                await storedParameterValues.SetTextParameterValueAsync(alarm.bstrMsgText).ConfigureAwait(false);
            }

            return new RemNewAlarm
            {
                ParameterValues = storedParameterValues.ToArray(),
                Machine = alarm.bstrMachine,
                User = alarm.bstrUser,
                TextID = alarmTextId,
                State = IntPtrExtensions.KernelState2AlarmState(alarm.AMState),
                Priority = alarm.lPriority,
                ActivationCounter = alarm.lOccur,
                GroupFullName = groupFullName,
                Class = alarmClass?.RemClass.Name,
                AcknowledgeTime = alarm.dAckTime,
                DeactivationTime = alarm.dLeftTime,
                Timestamp = alarm.dArrivalTime,
                ID = (uint)alarm.lAlarmNo
            };
        }
    }
}
