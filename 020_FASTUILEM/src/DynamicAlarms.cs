/*
 * Creates or refreshes a custom alarm on the alarm server for a logged event and records its
 * server id. A severity byte is mapped to an alarm class name, and a CustomAlarm is filled with
 * text and parameter values. The alarm is then converted to RemCustomAlarm and matched by
 * definition name against the alarms that are currently active. A new alarm is created when no
 * active match exists; otherwise the matching alarm is set again with the new timestamp. Positive
 * ids are then added to the shared LEMService.DynAlarmsIdList map, keyed by id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.RemoteService;
using RaldeRen.Runtime;

using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.Runtime;

namespace FAST.UI.LEM
{
    public class DynamicAlarms
    {
        /// <summary>
        /// Maps a severity byte to the description text of the matching SeverityEnum member. A byte
        /// that matches none of the listed members keeps the fallback class ERROR_LEM.
        /// </summary>
        public string ConvertSeverityToAlarmClass(byte severity)
        {
            string alarmClass = "ERROR_LEM";
            switch (severity)
            {
                case (byte)Logbook.Contracts.SeverityEnum.DEBUG:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.DEBUG);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.INFO:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.INFO);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.ERROR:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.ERROR);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_INFO:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_INFO);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_ATTENTION:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_ATTENTION);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_IMPORTANT:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_IMPORTANT);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_WARNING:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_WARNING);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_ERROR:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_ERROR);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_ANOMALY:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_ANOMALY);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_FALSEALARM:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_FALSEALARM);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_SPC_WARNING:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_SPC_WARNING);
                    break;
                case (byte)Logbook.Contracts.SeverityEnum.LMH_WARNING_NO_COMMUNICATION:
                    alarmClass = Logbook.Contracts.EnumDescription.GetDescription(Logbook.Contracts.SeverityEnum.LMH_WARNING_NO_COMMUNICATION);
                    break;
            }
            return alarmClass;
        }

        /// <summary>
        /// Every alarm goes into the LMH_AlarmGroup group. errorText and param1 are read only in
        /// web diagnosis mode, and alarmGroupNameTextId only outside it.
        /// </summary>
        public async Task<CustomAlarm> CreateNewAlarmAsync(RaldeRen.Runtime.IObjectService objectService, string textRefId, string eventId, string errorText, string param1, int param2, string device, string application, string userName, string machineName, ILogger logger, byte severity, string instanceId, DateTime lemAlarmDateTime, string textId, string alarmGroupNameTextId)
        {
            string lmh_alarmGroup = "LMH_AlarmGroup";
            var customAlarm = new CustomAlarm(objectService, ConvertSeverityToAlarmClass(severity), lmh_alarmGroup, device, application, textRefId, eventId, instanceId, textId);
            if (!FAST.UI.Runtime.LEMService.IsWebDiagnosis)
            {
                // The text parameter is keyed by textId and named with the same Err_ pattern as
                // the definition name, and the severity's alarm class is passed with it.
                await customAlarm.ParameterValues.SetTextParameterValueAsync(textId, "Err_" + customAlarm.TextRefId + "_" + customAlarm.EventId + "_" + customAlarm.InstanceId, null, "#Text#", ConvertSeverityToAlarmClass(severity), true).ConfigureAwait(false);
                // A group name id that contains '$' is sent as a storable localizable text with an
                // @ prefix, so X$Y becomes @X$Y. Any other value is sent as a plain string.
                if (alarmGroupNameTextId.Contains('$'))
                {
                    var groupNameParameter = new RemLocalizableTextParameter
                    {
                        Storable = true,
                        LocalizableText = "@" + alarmGroupNameTextId
                    };
                    await customAlarm.ParameterValues.SetParam1ValueAsync(groupNameParameter).ConfigureAwait(false);
                }
                else
                {
                    await customAlarm.ParameterValues.SetParam1ValueAsync(alarmGroupNameTextId).ConfigureAwait(false);
                }
            }
            else
            {
                await customAlarm.ParameterValues.SetTextParameterValueAsync(errorText);
                await customAlarm.ParameterValues.SetParam1ValueAsync(param1).ConfigureAwait(false);
            }
            // Param2 is set in both modes before the conversion, so the converted alarm carries
            // it.
            await customAlarm.ParameterValues.SetParam2ValueAsync(param2).ConfigureAwait(false);
            // The conversion reads the builder at this point, so every parameter value must be set
            // before it. The fields assigned next override what the conversion produced, including
            // its MinValue timestamp.
            var remCustomAlarm = (RemCustomAlarm)customAlarm;
            remCustomAlarm.Machine = machineName;
            remCustomAlarm.User = userName;
            remCustomAlarm.Timestamp = lemAlarmDateTime;
            remCustomAlarm.State = RemAlarmStates.New;
            remCustomAlarm.ParameterValues.Initialize();
            // Id starts at 0 here and is replaced by the created or matched alarm's id below.
            customAlarm.Id = 0;
            var alarms = await customAlarm.alarmServer.GetActiveAlarmsAsync();
            // Only entries whose runtime type is exactly RemActiveCustomAlarm are compared, and a
            // match needs an identical definition name. As a result, the same text reference,
            // event and instance map to one active alarm.
            if (!alarms.Any(x => x.GetType() == typeof(RemActiveCustomAlarm) ? (((RemCustomAlarm)(x as RemActiveCustomAlarm))?.AlarmDefinition.Name == remCustomAlarm.AlarmDefinition.Name) : false))
            {
                // No active alarm has this name, so the server creates one and returns its id.
                customAlarm.Id = await customAlarm.alarmServer.CreateAlarmAsync(customAlarm.lemUserInfo, remCustomAlarm).ConfigureAwait(false);
            }
            else
            {
                // An active alarm already has this name, so its id is reused and the alarm is set
                // again with the new timestamp instead of a second one being created.
                customAlarm.Id = alarms.First(x => ((RemCustomAlarm)(x as RemActiveCustomAlarm))?.AlarmDefinition.Name == remCustomAlarm.AlarmDefinition.Name).ID;
                var success = await customAlarm.alarmServer.SetAlarmAsync(customAlarm.Id.Value, remCustomAlarm.Timestamp, customAlarm.lemUserInfo, null).ConfigureAwait(false);
            }
            // An Id of 0 or null skips registration.
            if (customAlarm.Id > 0 && customAlarm.Id != null)
            {
                // An id already in the map keeps its first entry; only an unseen id gets a new
                // AlarmItem.
                if (!FAST.UI.Runtime.LEMService.DynAlarmsIdList.ContainsKey(customAlarm.Id.Value))
                {
                    var success = FAST.UI.Runtime.LEMService.DynAlarmsIdList.TryGetValue(customAlarm.Id.Value, out AlarmItem alarmItem);
                    if (!success)
                    {
                        // In both modes the stored EventId uses the Err_ref#Err_ref_event_instance
                        // form, for example Err_12#Err_12_3_A, with the caller's alarm time as its
                        // timestamp.
                        FAST.UI.Runtime.LEMService.DynAlarmsIdList.TryAdd(customAlarm.Id.Value, new AlarmItem { EventId = "Err_" + customAlarm.TextRefId + "#Err_" + customAlarm.TextRefId + "_" + customAlarm.EventId + "_" + customAlarm.InstanceId, DateTimeStamp = lemAlarmDateTime });
                    }
                }
            }

            return customAlarm;
        }
    }
}
