using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// Which registered projects RaldeRenInfo.GetRegisteredProjects lists: of one project type
   /// (None: every type) and one product version.
   /// </summary>
   public class Filter
   {
      public ProjectTypes ProjectType { get; set; }
      public string MelveLorVersion { get; set; }
   }

   public partial class RaldeRenInfo
   {
      /// <summary>
      /// The projects registered on this computer for the filter's product version, as the
      /// Server Manager registers them (HKLM SOFTWARE\TORREREL GmbH\RaldeRen\{version}\Projects\{name}
      /// with the values Path and ProjectType), of the filter's project type.
      /// </summary>
      public List<ProjectInfo> GetRegisteredProjects(Filter filter)
      {
         List<ProjectInfo> projects = new List<ProjectInfo>();
         using (RegistryKey projectsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\TORREREL GmbH\RaldeRen\" + filter.MelveLorVersion + @"\Projects"))
         {
            if (projectsKey == null) return projects;
            foreach (string name in projectsKey.GetSubKeyNames())
            {
               using (RegistryKey projectKey = projectsKey.OpenSubKey(name))
               {
                  if (projectKey == null) continue;
                  ProjectTypes projectType = ProjectTypesConverter.ChangeType(projectKey.GetValue("ProjectType") as string);
                  if (filter.ProjectType != ProjectTypes.None && projectType != filter.ProjectType) continue;
                  projects.Add(new ProjectInfo(name, projectKey.GetValue("Path") as string, filter.MelveLorVersion, projectType));
               }
            }
         }
         return projects;
      }
   }
}
