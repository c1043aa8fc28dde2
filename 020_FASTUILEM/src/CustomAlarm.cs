/*
 * Holds the data for one custom alarm and converts it into the remote alarm type that the alarm
 * server accepts. The constructor gets the alarm server and a parameter value builder from the
 * object service. Callers fill the builder, set Id, Priority and Timestamp, then cast to
 * RemCustomAlarm. The implicit conversion builds the alarm definition name from TextRefId, EventId
 * and InstanceId, and its format and field set depend on whether the runtime is in web diagnosis
 * mode.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.AlarmServer;
using FAST.UI.Runtime;

using FAST.UI.Logging.Contracts;

using FAST.UI.LEM.ServiceModule.Contracts;

namespace FAST.UI.LEM
{
    public class CustomAlarm
    {
        /// <summary>
        /// Resolved once in the constructor; callers use it to look up, create and set alarms.
        /// </summary>
        public readonly IAlarmServer alarmServer;
        public uint? Id { get; set; }
        public int Priority { get; set; }
        public string ClassName { get; }
        public string GroupFullName { get; }
        public string Device { get; }
        public string Application { get; }
        public string TextRefId { get; }
        public string TextId { get; }
        public string EventId { get; }
        public string InstanceId { get; }
        public DateTime? Timestamp { get; set; }
        public ISystemParameterValueBuilder ParameterValues { get; }
        public RemAlarmDef RemAlarmDef { get; }

        /// <summary>
        /// Fixed identity (user system, machine localhost) that is sent with alarm server calls.
        /// </summary>
        public readonly LEMUserInfo lemUserInfo = new LEMUserInfo();

        public CustomAlarm(IObjectService objectService, string className, string groupFullName, string device, string application, string textRefId, string eventId, string instanceId, string textId)
        {
            this.alarmServer = objectService.GetObject<IAlarmServer>();
            this.ParameterValues = new SystemRemParameterValueBuilder(new RemParameterValueBuilder().Create(objectService));
            this.ClassName = className;
            this.GroupFullName = groupFullName;
            this.Device = device;
            this.Application = application;
            this.TextRefId = textRefId;
            this.EventId = eventId;
            this.InstanceId = instanceId;
            this.TextId = textId;
        }

        /// <summary>
        /// An unset Timestamp becomes DateTime.MinValue and an unset Id becomes 0. For TextRefId
        /// 12, EventId 3 and InstanceId A, the name is Err_12_3_A outside web diagnosis and
        /// Err_12#Err_12_3_A within it.
        /// </summary>
        public static implicit operator RemCustomAlarm(CustomAlarm customAlarm)
        {
            if (!FAST.UI.Runtime.LEMService.IsWebDiagnosis)
            {
                // Outside web diagnosis, a null builder yields an empty parameter array. The
                // definition also gets a localizable name under the LMH_AlarmGroup alarm key and
                // no attached parameters.
                RemCustomAlarm newAlarm = new RemCustomAlarm
                {
                    Timestamp = customAlarm.Timestamp ?? DateTime.MinValue,
                    ParameterValues = customAlarm.ParameterValues?.ToArray() ?? new RemParameterValue[] { },
                    AlarmDefinition = new RemAlarmDef
                    {
                        ID = customAlarm.Id ?? default(uint),
                        Name = "Err_" + customAlarm.TextRefId + "_" + customAlarm.EventId + "_" + customAlarm.InstanceId,
                        LocalizableName = "@AlarmSystem.Alarms.LMH_AlarmGroup." + "Err_" + customAlarm.TextRefId,
                        GroupFullName = customAlarm.GroupFullName,
                        Class = customAlarm.ClassName,
                        AttachedParameters = new RemParameter[] { },
                        Priority = customAlarm.Priority
                    }
                };
                return newAlarm;
            }
            else
            {
                // In web diagnosis the definition has no localizable name, and its acknowledge
                // mode is set to the default value.
                RemCustomAlarm newAlarm = new RemCustomAlarm
                {
                    Timestamp = customAlarm.Timestamp ?? DateTime.MinValue,
                    ParameterValues = customAlarm.ParameterValues.ToArray(),
                    AlarmDefinition = new RemAlarmDef
                    {
                        ID = customAlarm.Id ?? default(uint),
                        Name = "Err_" + customAlarm.TextRefId + "#Err_" + customAlarm.TextRefId + "_" + customAlarm.EventId + "_" + customAlarm.InstanceId,
                        GroupFullName = customAlarm.GroupFullName,
                        Class = customAlarm.ClassName,
                        Priority = customAlarm.Priority,
                        AcknowledgeMode = default(RemAcknowledgeMode),
                    }
                };
                return newAlarm;
            }
        }

        public async Task SetTextAsync(IObjectService objectService, string localizableText, string param1, int param2, params (string, object)[] parameters)
        {
        }

        /// <summary>
        /// Returns the current Id widened to long, so an Id of 5 gives 5. Returns null while Id is
        /// unset.
        /// </summary>
        public async Task<long?> SetByAsync(DateTime dateTime, string userName = "system", string machineName = "localhost")
        {
            var p = this.Id;
            return p.HasValue ? (long?)p.GetValueOrDefault() : null;
        }
    }
}
