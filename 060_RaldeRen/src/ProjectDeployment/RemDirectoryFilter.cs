/*
 * Flags selecting listed entries; Files | Directories, value 3, selects both.
 */
using System;

namespace RaldeRen.ProjectDeployment;

[Flags]
public enum RemDirectoryFilter
{
    None = 0,
    Files = 1,
    Directories = 2,
}
