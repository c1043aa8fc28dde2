/*
 * Bit-flag trace categories for COM interop; bit 0x1 selects DLL loading.
 */
using System;

namespace RaldeRen.Diagnostics
{
  [Flags]
  public enum ComInteropDebugTraceGroups : uint
  {
    LoadDll = 0x00000001,  
  }
}
