/*
 * Debug flag bits for the logging manager, holding a single bit, General.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Logging
{
  [Flags]
  public enum LoggingManagerDebugFlags : uint
  {
    General = 1,
  }
}
