using System.Collections.Concurrent;
using System.Linq;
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

        // A bit block alarm whose type takes each bit's own state variable registers that variable, so the
        // alarm server gives it its initial value.
        [Fact]
        public void A_bit_block_alarm_registers_the_state_variable_of_each_bit()
        {
            var system = new AlarmSystem();
            system.AlarmClasses.Add(new AlarmClass { Name = "Fault" });
            var type = new BitBlockAlarmType { Name = "Motor", StateVariableMode = AlarmTypeStringParameterMode.UseAlarmTypeDefinitionString };
            type.Bits.Add(new BitBlockAlarm { Name = "Overload", BitNumber = 0, StateVariableFullName = "Motor1.OverloadState" });
            system.BitBlockAlarmTypes.Add(type);
            var group = new AlarmGroupInstance(new AlarmGroup { Name = "Line" }, null, new RaldeRen.Runtime.AlarmServer.AlarmServer());
            var instance = new BitBlockAlarmInstance(
                new Alarm { Name = "Motor1", ClassName = "Fault", Type = AlarmType.BitBlock, TypeName = "Motor", StateVariableFullName = "Motor1.State" },
                group, system);

            var statusVariables = new ConcurrentDictionary<string, int>();
            instance.AddStatusVariables(statusVariables);

            Assert.Equal(new[] { "Motor1.OverloadState" }, statusVariables.Keys.ToArray());
        }

        // The refresh forced by an alarm's first valid event value stores the group's new maximum priority, so the
        // parent group, refreshed next, combines it and not the old one.
        [Fact]
        public void A_forced_refresh_stores_the_priority_the_parent_combines()
        {
            var server = new RaldeRen.Runtime.AlarmServer.AlarmServer();
            var plant = new AlarmGroupInstance(new AlarmGroup { Name = "Plant" }, null, server);
            var line = new AlarmGroupInstance(new AlarmGroup { Name = "Line" }, plant, server);
            plant.Groups.Add(line);
            server.ActivatedAlarms.Add(new ActivatedAlarm { AlarmId = 1, Parent = line, Priority = 5 });

            line.RefreshStateAsync(true);

            Assert.True(SpinWait.SpinUntil(() => plant.MaxPriority == 5, TimeSpan.FromSeconds(5)), $"Line {line.MaxPriority}, Plant {plant.MaxPriority}");
        }
    }
}
