using SybeRen.PDB;

namespace MelveLor.PDB
{
   /// <summary>
   /// What identifies an open project: its name, folder and the header values of its project file.
   /// </summary>
   public interface IProjectInfo
   {
      string ProjectName { get; }
      string ProjectPath { get; }
      ProjectTypes ProjectType { get; }
      ProductTypes ProductType { get; }
      FrameworkTypes FrameworkType { get; }
      DatabaseTypes DatabaseType { get; }

      /// <summary>
      /// The product version the project was made with, e.g. "7.1".
      /// </summary>
      string Version { get; }

      /// <summary>
      /// The version of the project database layout, e.g. "7.1.0.0".
      /// </summary>
      string DBVersion { get; }

      /// <summary>
      /// The language of the installation.
      /// </summary>
      int LCID { get; }

      UITypes UIType { get; }
      PlugInSupportOptions PlugInSupportOption { get; }
   }

   /// <summary>
   /// The rest of the project file's Global section, as the development tools read it.
   /// </summary>
   public interface IDevelopmentProjectInfo : IProjectInfo
   {
      string ProjectTemplate { get; }
      DesignerTypes DesignerType { get; }
      string DesignerProject { get; }
      string UserTemplate { get; }
      int DeveloperLCID { get; }
      string DateCreated { get; }
      string DateLastModified { get; }
      string ProjectVersion { get; }
      string Customer { get; }
      string Developer { get; }
      string Comment { get; }
   }
}
