/*
 * Holds at most one activated alarm: AttachToInstance stores it and passes it on to the base
 * class, EnumActivatedAlarms returns it as a zero- or one-element array, and RemoveFromInstance
 * clears it.
 */
using System.Collections.Generic;
using RaldeRen.Runtime.AlarmServer;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
    internal class BitAlarmInstance : AlarmInstance
    {
        public BitAlarmInstance(RaldeRen.ProjectFileModel.Alarm alarm, AlarmGroupInstance alarmGroup, RaldeRen.ProjectFileModel.AlarmSystem system)
            : base(alarm, alarmGroup, system)
        {
        }
        public override IEnumerable<ActivatedAlarm> EnumActivatedAlarms()
        {
            // The field is read once, so the null check and the returned element refer to the same
            // object.
            ActivatedAlarm actAla = activatedAlarm;
            if (actAla != null)
            {
                return new ActivatedAlarm[] { actAla };
            }
            else
            {
                return new ActivatedAlarm[0];
            }
        }

        public override void RemoveFromInstance(ActivatedAlarm actAla)
        {
            // Passing a different object leaves the current activation in place.
            if (ReferenceEquals(activatedAlarm, actAla))
            {
                activatedAlarm = null;
            }
        }
        public override void AttachToInstance(ActivatedAlarm actAla)
        {
            // Any earlier activation is replaced, not removed.
            activatedAlarm = actAla;
            base.AttachToInstance(actAla);
        }

        ActivatedAlarm activatedAlarm;
    }
}
