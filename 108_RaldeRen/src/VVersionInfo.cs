/*
 * Holds the runtime version string as an internal compile-time constant.
 */
using System;

namespace RaldeRen
{
    internal class VVersionInfo
    {
        internal const String RuntimeVersion = "7.3";
    }
}
