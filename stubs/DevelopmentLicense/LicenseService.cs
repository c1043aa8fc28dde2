// STAND-IN: replaces the licence server / dongle that the development tools ask for the installed
// licence. It can't be had here, so this stand-in always refuses: no licence is installed and no
// project may be edited. Nothing passes it.
using System;

namespace MelveLor.Development.Licensing
{
   public static class LicenseService
   {
      /// <summary>
      /// The name of the installed licence kind; "None" here.
      /// </summary>
      public static string InstalledLicense
      {
         get { return "None"; }
      }

      /// <summary>
      /// Raised when the installed licence changes; never here.
      /// </summary>
      public static event EventHandler InstalledLicenseChanged
      {
         add { }
         remove { }
      }

      /// <summary>
      /// Whether the licence allows editing the project; always false here.
      /// </summary>
      public static bool MayEditProject(string projectName, string uiType)
      {
         return false;
      }
   }
}
