/*
 * Processor families numbered 0 to 7 by declaration order, with UNKNOWN fixed at 65535.
 */
using System.Reflection;

namespace RaldeRen.RuntimeManagement;

[Obfuscation(Feature = "renaming", ApplyToMembers = false)]
public enum ProcessorArchitecture
{
    INTEL,

    MIPS,

    ALPHA,

    PPC,

    SHX,

    ARM,

    IA64,

    ALPHA64,

    UNKNOWN = 65535,
}
