using System;
using MelveLor.PDB;

namespace SybeRen.PDB
{
   /// <summary>
   /// How a project takes part in plug-ins (Global/PlugInSupportOption).
   /// </summary>
   public enum PlugInSupportOptions
   {
      Disabled = 0,
      None = Disabled,
      NoPlugIns = Disabled,
      Enabled = 1,
      SinglePlugIn = 2,
      SourceProject = 3,
      Dependent = 4,
      Client = 5,
      Design = 6,
      Server = 7,
      Writable = 8,
   }

   public static class PlugInSupportOptionsConverter
   {
      public static PlugInSupportOptions ChangeType(string value) { return EnumText<PlugInSupportOptions>.Parse(value, PlugInSupportOptions.Disabled); }
      public static string ChangeType(PlugInSupportOptions value) { return EnumText<PlugInSupportOptions>.ToText(value); }
   }

   public static class PlugInSupportOptionExtensions
   {
      /// <summary>
      /// The option as it applies to a project of the type: projects that can't have plug-ins
      /// get Disabled, all others the option itself.
      /// </summary>
      public static PlugInSupportOptions GetProjectSupportOption(this PlugInSupportOptions option, ProjectTypes projectType)
      {
         return RaldeRen.Development.PDB.PlugInHelper.HasProjectPlugInOptions(projectType) ? option : PlugInSupportOptions.Disabled;
      }

      /// <summary>
      /// True for the client and server options of multi-server projects.
      /// </summary>
      public static bool IsClientServerMultiServer(this PlugInSupportOptions option)
      {
         return option == PlugInSupportOptions.Client || option == PlugInSupportOptions.Server;
      }
   }
}
