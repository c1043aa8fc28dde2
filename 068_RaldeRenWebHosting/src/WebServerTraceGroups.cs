/*
 * Flag set of trace groups for the web server trace source; General is its only group.
 */
using System;

namespace RaldeRen.WebHosting
{
    [Flags]
    public enum WebServerTraceGroups : uint
    {
        General = 1,
    }
}
