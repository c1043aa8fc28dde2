/*
 * Sample flags: bits 0 to 5 mark value status and bits 24 and 26 to 30 mark recording events, so
 * MaxValue | BadQuality is 16777217. Standard is zero, so test for it with equality.
 */
using System;

namespace RaldeRen.Runtime.System.Trend
{
  [Flags]
  public enum SampleState
  {
    Standard = 0,
    // Statusbits:
    MaxValue = 1,
    MinValue = 2,
    SubstitutedMaxValue = 4,
    SubstitutedMinValue = 8,
    ErrorValue = 16,
    HysteresisValue = 32,

    // Delta Flags:
    BadQuality = 16777216,
    StartedRecording = 67108864,
    ArchiveCleared = 134217728,
    FirstValueinNewFile = 268435456,
    OutsideInterval = 536870912,
    SameYNewX = 1073741824
  }
}
