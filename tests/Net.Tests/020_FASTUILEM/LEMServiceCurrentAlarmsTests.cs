using FAST.UI.LEM;
using RaldeRen.RemoteService;
using Xunit;
using static FAST.UI.LEM.Contracts.LEM;

namespace Net.Tests.FASTUILEM
{
    public class LEMServiceCurrentAlarmsTests
    {
        /// <summary>
        /// Publishing current alarms keeps a runtime value alarm only while the controller still reports its error: the
        /// alarm of event 26 (0x1A) is reported by an entry of event 26, not by one of event 2 of the same text list.
        /// </summary>
        [Theory]
        [InlineData("0x1A", true)]
        [InlineData("0x02", false)]
        public void A_value_alarm_is_reported_only_by_its_own_event(string eventId, bool reported)
        {
            var component = new LEMComponent { IID = "0x1000", TRID = "12", E = new List<LEMComponentEntry> { new LEMComponentEntry { EID = eventId, ES = 2 } } };
            var alarm = new RemValueAlarm { Class = "ERROR_LEM", GroupFullName = "LMH_AlarmGroup", Name = "Err_12", AssignmentName = "Err_12_26_0x1000" };

            Assert.Equal(reported, LEMServiceCurrentAlarmsStaticFunctions.ExistsVW7AlarmInLEMAlarms(new[] { component }, alarm));
        }
    }
}
