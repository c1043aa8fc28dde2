using System;
using SybeRen.PDB;
using MelveLor.Development.Licensing;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// The kind of licence installed for the development tools.
   /// </summary>
   public enum LicenseTypes
   {
      None = 0,
      Runtime = 1,
      Ide = 2
   }

   /// <summary>
   /// The development tools' licence checks, answered by the installed licence.
   /// </summary>
   public static class LicenseHelper
   {
      public static LicenseTypes InstalledLicense
      {
         get
         {
            LicenseTypes type;
            return Enum.TryParse(LicenseService.InstalledLicense, true, out type) ? type : LicenseTypes.None;
         }
      }

      public static event EventHandler InstalledLicenseChanged
      {
         add { LicenseService.InstalledLicenseChanged += value; }
         remove { LicenseService.InstalledLicenseChanged -= value; }
      }

      /// <summary>
      /// Whether the installed licence allows editing the project with its user interface type.
      /// </summary>
      public static bool CheckProjectEdit(IProjectInfo projectInfo, UITypes uiType)
      {
         if (projectInfo == null) return false;
         return LicenseService.MayEditProject(projectInfo.ProjectName, uiType.ToString());
      }
   }
}
