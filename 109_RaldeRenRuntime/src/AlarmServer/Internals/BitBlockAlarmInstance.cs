/*
 * Turns changes of an integer variable into separate alarms, one per bit, using the bit
 * definitions of a bit block alarm type. The constructor looks up that type in the system's
 * BitBlockAlarmTypes by the alarm's type name. On each value change,
 * OnVariableEventStateChangeAsync finds the changed bits with XOR. Each changed bit is first
 * passed to FireVariableEventChangedAsync. Only when that call returns false is a new alarm
 * created for the bit, added to the server's ActivatedAlarms and then activated.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Driver;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.RuntimeFile;
using RaldeRen.Runtime.VariableServer;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	#region Alarm instance

	internal class BitBlockAlarmInstance : StructureAlarmInstance
	{
		#region Ctor

		internal BitBlockAlarmInstance(Alarm alarm, AlarmGroupInstance alarmGroup, AlarmSystem system)
			: base(alarm, alarmGroup, system)
		{
			BitBlockAlarmType = system.BitBlockAlarmTypes.GetValueOrDefault(alarm.TypeName);
		}

		#endregion

		#region internal properties

		internal BitBlockAlarmType BitBlockAlarmType { get; private set; }

		#endregion

		#region private and internal methods

		protected override Task<ActivatedAlarm> OnCreateCustomActivatedAlarmAsync(string subName)
		{
			// subName is used as a key into Bits. An unknown name gives a completed task with null
			// instead of an exception.
			if(!BitBlockAlarmType.Bits.TryGetValue(subName, out BitBlockAlarm item))
			{
				return Task.FromResult<ActivatedAlarm>(null);
			}

			return ActivatedAlarmFactory.CreateNewActivatedBitBlockAlarmAsync(this, item);
		}

		protected override async Task OnVariableEventStateChangeAsync(long value, long previousValue, DateTime timestamp, uint activationIndex, bool firstValidEventValue)
		{
			var bitChanges = GetBitChanges(value, previousValue);
			foreach(var index in bitChanges.Keys)
			{
				// A false result means no existing alarm handled this bit's change, so a new alarm
				// for the bit may be needed.
				if(!await FireVariableEventChangedAsync(bitChanges[index], activationIndex, index, timestamp).ConfigureAwait(false))
				{
					await this.CreateNewBitBlockAlarmAsync(bitChanges[index], index, timestamp, activationIndex, firstValidEventValue).ConfigureAwait(false);
				}
			}
		}

		private async Task CreateNewBitBlockAlarmAsync(bool bitState, int index, DateTime timestamp, uint activationIndex, bool firstValidEventValue)
		{
			// SingleOrDefault throws if two bit definitions share the same BitNumber.
			var bitBlockAlarmItem = BitBlockAlarmType.Bits.SingleOrDefault(item => item.BitNumber == index);
			// An alarm starts only when the new bit state differs from LowActive. For a normal bit
			// (LowActive false), a change to 1 activates. For a low-active bit, a change to 0
			// activates.
			if((bitBlockAlarmItem != null) && (bitBlockAlarmItem.LowActive != bitState))
			{
				var newAlarm = await ActivatedAlarmFactory.CreateNewActivatedBitBlockAlarmAsync(this, bitBlockAlarmItem).ConfigureAwait(false);
				// The new alarm is added to ActivatedAlarms before ActivateAsync runs.
				Parent.AlarmServer.ActivatedAlarms.Add(newAlarm);
				await newAlarm.ActivateAsync(timestamp, activationIndex, firstValidEventValue).ConfigureAwait(false);
			}
		}

		private static Dictionary<int, bool> GetBitChanges(long currentValue, long previousValue)
		{
			var result = new Dictionary<int, bool>();
			// Example: previous 0b0101 and current 0b0110 give changed bits 0b0011, so the result
			// is {0: false, 1: true}.
			var changedBits = currentValue ^ previousValue;

			for(var i = 0; i < 64; i++)
			{
				// 1L makes the shift 64-bit, so i = 63 reaches the sign bit.
				var currentBit = 1L << i;
				// Check if current bit is changed.
				if((changedBits & currentBit) != 0)
				{
					result.Add(i, (currentValue & currentBit) != 0);
				}
			}

			return result;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
			Justification = "This loop can not be split.")]
		internal override void AddStatusVariables(ConcurrentDictionary<string, int> statusVariables)
		{
			foreach(var item in BitBlockAlarmType.Bits)
			{
				// Add status variable of bit block item.
				var stateVariableFullname = BitBlockAlarmType.StateVariableMode.GetStringByMode(AlarmDefinition.StateVariableFullName, item.StateVariableFullName);
				// An empty name from GetStringByMode means the bit has no status variable. TryAdd
				// ignores duplicates, so bits sharing one name add a single entry with value 0.
				if(!string.IsNullOrEmpty(stateVariableFullname))
				{
					statusVariables.TryAdd(stateVariableFullname, 0);
				}
			}
		}

		#endregion
	}

	#endregion
}
