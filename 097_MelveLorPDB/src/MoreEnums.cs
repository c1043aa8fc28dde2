using System;

namespace MelveLor.PDB
{
   /// <summary>
   /// How a trend archive writes its values. The data layers' names of a mode are aliases.
   /// </summary>
   public enum SaveModes
   {
      TRBLOB_SAVE_NOT = 0,
      Unbuffered = TRBLOB_SAVE_NOT,
      TRBLOB_SAVE_CONT = 1,
      DoubleBuffered = TRBLOB_SAVE_CONT
   }

   /// <summary>
   /// How a trend archive is filled.
   /// </summary>
   public enum ArchiveModes
   {
      TRBLOB_ARCHIVE_NORMAL = 0,
      Archive = TRBLOB_ARCHIVE_NORMAL,
      TRBLOB_ARCHIVE_MANUAL = 1,
      Pool = 2
   }

   /// <summary>
   /// The kinds of trend archive.
   /// </summary>
   public enum ArchiveTypes
   {
      AT_LIVE = 0,
      Cyclic = AT_LIVE,
      AT_USE_FILE = 1,
      LocalFileArchive = AT_USE_FILE,
      AT_REDUNDANT = 2,
      Buffer = 3,
      Buffered = Buffer,
      ContinuousWritingOnEvent = 4,
      PatchEvent = AT_LIVE,
      ManualPatch = 5,
      Message = 6,
      Pool = 7
   }

   /// <summary>
   /// Whose texts a text group holds.
   /// </summary>
   public enum TextTypes
   {
      NONE = 0,
      Application = 1,
      Components = 2,
      Dialogs_or_Components = Components
   }

   /// <summary>
   /// How log files are written.
   /// </summary>
   public enum FileModes
   {
      Clear = 0,
      Overwrite = 1,
      CyclicFiles = Overwrite,
      Daily = 2,
      OneDateFilePerFile = Daily,
      Millisecond = 3
   }

   /// <summary>
   /// When a trend samples its value.
   /// </summary>
   public enum SampleModes
   {
      Time = 0,
      RealTime = Time,
      CycleController = 1,
      OnChange = 2,
      BitChange = OnChange,
      Event = 3,
      OnCondition = 4,
      OnDemand = 5,
      External = 6
   }
}

namespace MelveLor
{
   using MelveLor.PDB;

   public static class ProjectTypesExtensions
   {
      /// <summary>
      /// True for the plug-in projects of the shell (plug-in system projects).
      /// </summary>
      public static bool IsShellPlugInSystemPlugIn(this ProjectTypes projectType)
      {
         return projectType == ProjectTypes.PlugIn || projectType == ProjectTypes.ClientPlugIn || projectType == ProjectTypes.ServerPlugIn;
      }
   }
}

namespace RaldeRen.Global.Helper
{
   using System.Globalization;

   public static class DateTimeExtensions
   {
      /// <summary>
      /// The time as the project files store it, the same in every culture: "yyyy-MM-dd HH:mm:ss".
      /// </summary>
      public static string ToRaldeRenInvariantString(this DateTime value)
      {
         return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
      }
   }
}
