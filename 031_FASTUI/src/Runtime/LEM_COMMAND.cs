/*
 * Lists the LEM command codes 0 to 5 as 32-bit values; LEM_COMMAND_NOTIFY_ERROR is only a second
 * name for command 1.
 */
using System;

namespace FAST.UI.Runtime
{
    public enum LEM_COMMAND : UInt32
    {
        LEM_COMMAND_NOCOMMAND = 0x0,
        LEM_COMMAND_NOTIFYERROR = 0x1,
        LEM_COMMAND_NOTIFY_ERROR = LEM_COMMAND_NOTIFYERROR,
        LEM_COMMAND_NOTIFYERRORSHORT = 0x2,
        LEM_COMMAND_CLEARERROR = 0x3,
        LEM_COMMAND_RESETERROR = 0x4,
        LEM_COMMAND_RESETERROR_COMPONENT = 0x5
    }
}
