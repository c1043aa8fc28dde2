/*
 * Ways to load a project server. The first two members are marked obsolete as errors, so code that
 * names them does not compile, yet they still take the values 0 and 1, which puts RuntimeHost at
 * 2.
 */
using System.Reflection;

namespace RaldeRen.RuntimeManagement;

[Obfuscation(ApplyToMembers = false, Feature = "renaming")]
public enum RemLoadServerRuntime
{
    [Obsolete("Loading ProjectServer into ApplicationDomain is no longer supported. Treat as RuntimeHost", true)]
    ApplicationDomain,

    [Obsolete("Loading ProjectServer as InProcess is no longer supported. Treat as RuntimeHost", true)]
    InProcess,

    RuntimeHost,

    DebugProject,

    DependsOnProject,
}
