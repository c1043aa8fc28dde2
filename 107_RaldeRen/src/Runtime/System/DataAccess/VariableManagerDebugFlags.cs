/*
 * Bit flags that select variable manager debug areas and can be combined; for example, Init |
 * Event is 10.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
  [Flags]
  public enum VariableManagerDebugFlags : uint
  {
    General = 1,
    Init = 2,
    Performance = 4,
    Event = 8,
    Unit = 16,
    GetValues = 32,
    SetValues = 64,
  }
}
