/*
 * Recipe manager debug flag bits, and file actions in which Created is marked obsolete.
 */
using System;

namespace RaldeRen.Runtime.System.Recipe
{
  [Flags]
  public enum RecipeManagerDebugFlags : uint
  {
    General = 1,
    Performance = 2,
    Init = 4,
    Error = 8,
  }

  public enum FileAction
  {
    [Obsolete("NotImplemented")]
    Created = 0,
    Saved = 1,
    Deleted = 2
  }
}
