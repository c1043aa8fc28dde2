using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.AlarmServer.Internals;
using Xunit;

namespace Net.Tests.RaldeRenRuntime
{
    public class AlarmServerTests
    {
        // An event value given as text that is above the signed 32-bit range but fits an unsigned one is
        // converted to its number.
        [Fact]
        public void An_unsigned_32_bit_number_given_as_text_is_converted()
        {
            Assert.Equal(3000000000UL, ((object)"3000000000").CastToUlong());
        }

        // An alarm without an event variable (raised only by other paths) is not one that is activated by value.
        [Fact]
        public void An_alarm_without_an_event_variable_is_not_activated_by_value()
        {
            var system = new AlarmSystem();
            system.AlarmClasses.Add(new AlarmClass { Name = "Fault" });
            var group = new AlarmGroupInstance(new AlarmGroup { Name = "Line" }, null, new RaldeRen.Runtime.AlarmServer.AlarmServer());
            var instance = new BitAlarmInstance(new Alarm { Name = "DoorOpen", ClassName = "Fault", EnableStatusChangeByInterface = false }, group, system);

            Assert.False(instance.MustBeActivatedByValue);
        }
    }
}
