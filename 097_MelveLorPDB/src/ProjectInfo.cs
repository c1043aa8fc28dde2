using SybeRen.PDB;

namespace MelveLor.PDB
{
   /// <summary>
   /// The open project as the studio hands it to its plug-ins (variable browsers): name, folder,
   /// product version and types, taken from the project's header.
   /// </summary>
   public class ProjectInfo
   {
      public ProjectInfo(IProjectInfo projectInfo)
      {
         Name = projectInfo.ProjectName;
         Path = projectInfo.ProjectPath;
         MelveLorVersion = projectInfo.Version;
         ProjectType = projectInfo.ProjectType;
         ProductType = projectInfo.ProductType;
      }

      /// <summary>
      /// A project as it is registered on this computer (RaldeRenInfo.GetRegisteredProjects).
      /// </summary>
      public ProjectInfo(string name, string path, string melveLorVersion, ProjectTypes projectType)
      {
         Name = name;
         Path = path;
         MelveLorVersion = melveLorVersion;
         ProjectType = projectType;
      }

      public string Name { get; private set; }
      public string Path { get; private set; }
      public string MelveLorVersion { get; private set; }
      public ProjectTypes ProjectType { get; private set; }
      public ProductTypes ProductType { get; private set; }
   }
}
