/*
 * Trace group bits, one per subsystem plus performance and batching; for example, Alarm | Variable
 * is 130.
 */
using System;

namespace RaldeRen.Runtime.System.Diagnostics
{
  [Flags]
  public enum RuntimeSystemTraceGroups : uint
  {
    Client = 1,
    Alarm = 2,
    Language = 4,
    Project = 8,
    Recipe = 16,
    Trend = 32,
    UserManagement = 64,
    Variable = 128,
    Performance = 256,
    Batching = 512,
  }
}
