using System;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommands.Builder;

//// Domain object not threadsafe! Locking has to done within

[Flags]
public enum ProxyStubBuilderTraceGroups : uint
{
    /// <summary>
    /// Plain power-of-two bits so the groups can be combined into a trace mask.
    /// </summary>
    Base    = 0x00000001,
    Proxy   = 0x00000002,
    Stub    = 0x00000004,
    CommandMap = 0x00000008,
    Performance = 0x00000010,
}

enum FieldName
{
    name,
}
