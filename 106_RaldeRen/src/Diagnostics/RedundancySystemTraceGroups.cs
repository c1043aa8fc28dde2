using System;

namespace RaldeRen.Diagnostics
{
  /// <summary>
  /// Debug tracing categories. 
  /// </summary>
  [Flags]
  public enum RedundancySystemTraceGroups : uint
  {
    /// <summary>
    /// The groups start at bit 14, which leaves the lower bits free for other trace group sets.
    /// </summary>
    RedVariables      = 0x0000004000, // 16384 Dec 
    RedAlarms         = 0x0000008000, // 32768 Dec 
    SystemState       = 0x0000010000, // 65536 Dec
    RedSystemState    = 0x0000020000, // 131072 Dec
    AutomationStates  = 0x0000040000, // 262144 Dec
    TriggerStates     = 0x0000080000, // 524288 Dec
    MasterServer      = 0x0000100000, // 1048576 Dec
    FunctionCalls     = 0x0000200000, // 2097152 Dec
    CyclicFunctionCalls = 0x0000400000, // 4194304 Dec
  }
}
