/*
 * Supplies shared comparers that order alarm items for the current-alarm list; GetComparer maps a
 * sort mode to one of them.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace RaldeRen.Runtime.System.Alarm
{
	internal static class CurrentAlarmsSortComparers
	{
		public static readonly IComparer<AlarmItem> FirstUpFaultOnTop = new FirstUpFaultSorter();
		public static readonly IComparer<AlarmItem> NewestFaultOnTop = new NewestFaultSorter();
		public static readonly IComparer<AlarmItem> HighestFaultr = new HighestFaultSorter();

		public static IComparer<AlarmItem> GetComparer(AlarmSortMode sortMode)
		{
			switch (sortMode)
			{
			case AlarmSortMode.NewestFaultOnTop: return NewestFaultOnTop;
			case AlarmSortMode.FirstUpFaultOnTop: return FirstUpFaultOnTop;
			// Only NewestFaultOnTop and FirstUpFaultOnTop are mapped; any other mode throws
			// InvalidEnumArgumentException.
			default:
				throw new InvalidEnumArgumentException(nameof(sortMode), (int)sortMode, typeof(AlarmSortMode));
			}
		}

		private class HighestFaultSorter : Comparer<AlarmItem>
		{
			/// <summary>
			/// Higher priority comes first, then the newer activation.
			/// </summary>
			public override int Compare(AlarmItem a, AlarmItem b)
			{
				if (a.Priority < b.Priority) return 1;
				if (a.Priority > b.Priority) return -1;

				if (a.ActivationTime < b.ActivationTime) return 1;
				if (a.ActivationTime > b.ActivationTime) return -1;

				return 0;
			}
		}

		private class NewestFaultSorter : Comparer<AlarmItem>
		{
			/// <summary>
			/// Newer activation comes first, and priority is ignored.
			/// </summary>
			public override int Compare(AlarmItem a, AlarmItem b)
			{
				if (a.ActivationTime < b.ActivationTime) return 1;
				if (a.ActivationTime > b.ActivationTime) return -1;

				return 0;
			}
		}

		private class FirstUpFaultSorter : Comparer<AlarmItem>
		{
			/// <summary>
			/// Higher priority comes first, and among equal priorities the earlier activation wins.
			/// Two priority-5 alarms activated at t=1 and t=2 are ordered t=1 first, and a
			/// priority-3 alarm follows both.
			/// </summary>
			public override int Compare(AlarmItem a, AlarmItem b)
			{
				if (a.Priority < b.Priority) return 1;
				if (a.Priority > b.Priority) return -1;

				if (a.ActivationTime < b.ActivationTime) return -1;
				if (a.ActivationTime > b.ActivationTime) return 1;

				return 0;
			}
		}
	}
}
