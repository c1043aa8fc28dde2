// STAND-IN: replaces what the studio's project management is handed to make a solution or a project
// from a template (RaldeRen.IDE.ProjectManagement.Base, part of the studio host, not in the tree).
using System.Collections.Generic;

namespace RaldeRen.IDE.ProjectManagement.Base
{
    public class SolutionCreateInfo
    {
        public SolutionCreateInfo(TemplateInformation template, string path, string name, string nameSpace,
            List<FilePlaceHolder> placeHolders, List<CopyFileInfo> copyFiles)
        {
            this.Template = template;
            this.Path = path;
            this.Name = name;
            this.NameSpace = nameSpace;
            this.PlaceHolders = placeHolders;
            this.CopyFiles = copyFiles;
        }

        public TemplateInformation Template { get; }
        public string Path { get; }
        public string Name { get; }
        public string NameSpace { get; }
        public List<FilePlaceHolder> PlaceHolders { get; }
        public List<CopyFileInfo> CopyFiles { get; }
    }

    public class ServerProjectInfo
    {
        public ServerProjectInfo(string serverProjectName, string serverComputerName)
        {
            this.ServerProjectName = serverProjectName;
            this.ServerComputerName = serverComputerName;
        }

        public string ServerProjectName { get; }
        public string ServerComputerName { get; }
    }

    public class ProjectCreateInfo
    {
        public ProjectCreateInfo(TemplateInformation template, string path, string name, string nameSpace,
            ServerProjectInfo serverProjectInfo, List<FilePlaceHolder> placeHolders, List<CopyFileInfo> copyFiles)
        {
            this.Template = template;
            this.Path = path;
            this.Name = name;
            this.NameSpace = nameSpace;
            this.ServerProjectInfo = serverProjectInfo;
            this.PlaceHolders = placeHolders;
            this.CopyFiles = copyFiles;
        }

        public TemplateInformation Template { get; }
        public string Path { get; }
        public string Name { get; }
        public string NameSpace { get; }
        public ServerProjectInfo ServerProjectInfo { get; }
        public List<FilePlaceHolder> PlaceHolders { get; }
        public List<CopyFileInfo> CopyFiles { get; }
    }
}
