/*
 * Debug flag bits for the language manager; General | Init is 3.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
  [Flags]
  public enum LanguageManagerDebugFlags : uint
  {
    General = 1,
    Init = 2,
  }
}
