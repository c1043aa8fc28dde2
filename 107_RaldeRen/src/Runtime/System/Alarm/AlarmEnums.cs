/*
 * Alarm sort orders, alarm states as combinable bit flags (Active | ActiveAck is 5), and an
 * internal before-or-after marker for filter changes.
 */
using System;

namespace RaldeRen.Runtime.System.Alarm
{
  public enum AlarmSortMode
  {
    NewestFaultOnTop = 0,
    FirstUpFaultOnTop = 1,
  }

  [Flags]
  public enum AlarmState
  {
    None = 0,
    Active = 1,
    Inactive = 2,
    ActiveAck = 4,
    InactiveAck = 8,
    Cleared = 16,
    [Obsolete]
    Reactivated = 32,
  }

  internal enum FilterChangeMode
  {
    PreChange = 0,
    PostChange = 1,
  }
}
