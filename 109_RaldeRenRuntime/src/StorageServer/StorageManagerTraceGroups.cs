/*
 * Trace groups for the storage manager as bit flags. ExecutingSqlCommand uses bit 0 and the rest
 * use bits 8 to 22, leaving bits 1 to 7 unassigned; Start | Stop is 256 + 512 = 768.
 */
using System;

namespace RaldeRen.Runtime.StorageServer
{
    [Flags]
    public enum StorageManagerTraceGroups : uint
    {
        ExecutingSqlCommand           = 1u  <<  0,
  
        Start                         = 1u  <<  8,
        Stop                          = 1u  <<  9,
        Suspend                       = 1u  << 10,
        Resume                        = 1u  << 11,
        Transfer                      = 1u  << 12,
        Context                       = 1u  << 13,
        SaveEntry                     = 1u  << 14,
        StorageBufferFlushDuration    = 1u  << 15,
        OpenConnection                = 1u  << 16,
        Initialize                    = 1u  << 17,
        ExceptionCallStack            = 1u  << 18,
        GetHistoricalEntries          = 1u  << 19,
        ChangeUrl                     = 1u  << 20,
        DatabaseReadAccess            = 1u  << 21,
        DatabaseWriteAccess           = 1u  << 22,
    }
}
