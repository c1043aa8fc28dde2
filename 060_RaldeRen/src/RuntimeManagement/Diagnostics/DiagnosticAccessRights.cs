/*
 * Lists the kinds of access a diagnostic element allows.
 */
namespace RaldeRen.RuntimeManagement.Diagnostics;

[System.Reflection.ObfuscationAttribute(Feature = "renaming", ApplyToMembers = false)]
public enum DiagnosticAccessRights : int
{
    Read = 1,

    Write = 2,

    /// <summary>
    /// 3 equals Read (1) plus Write (2), though the enum has no Flags attribute.
    /// </summary>
    ReadAndWrite = 3,

    ReadOnce = 4,
}
