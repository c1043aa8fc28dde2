/*
 * Declares single-bit flag values that combine with bitwise OR into one unsigned mask.
 */
using System;

namespace FAST.UI.Runtime
{
    [Flags]
    public enum LLMServiceTraceGroups : uint
    {
        Initialization = 0x01,
        Informational = 0x02,
        Debugging = 0x04,
        CallbackAttached = 0x08,
        CheckLicense = 0x10,
        ReleaseLicense = 0x20,
    }
}
