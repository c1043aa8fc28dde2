using System;
using RaldeRen.Diagnostics;

namespace RaldeRen.ProcessManagement;

//// Domain object not threadsafe! Eventually lock client functions which
//// call Trace methods of the public trace instance or protect locally.

[Flags]
public enum PowerFailTraceGroups : uint
{
    /// <summary>
    /// The value 0x2 is left unused; the existing bits must keep their values.
    /// </summary>
    ObjectGeneration    = 0x00000001,
    ObjectDisposing     = 0x00000004,
    /// <summary>
    /// Initialization, e.g. adding and loading subscribers.
    /// </summary>
    Initialization      = 0x00000008,

    Mutex               = 0x00000010,
    Event               = 0x00000020,
}
