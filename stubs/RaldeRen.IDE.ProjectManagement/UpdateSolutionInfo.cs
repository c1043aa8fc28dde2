// STAND-IN: replaces the studio's update information of a solution (RaldeRen.IDE.ProjectManagement,
// part of the studio host, not in the tree): per project, the versions of its process data and of
// its web JS library against the installed ones.
using System;
using System.Collections.Generic;
using RaldeRen.Provider;

namespace RaldeRen.IDE.ProjectManagement
{
    public class UpdateSolutionInfo
    {
        public List<UpdateProjectInfo> UpdateProjectInfos { get; } = new List<UpdateProjectInfo>();
    }

    public class UpdateProjectInfo
    {
        public ProjectInfo ProjectInfo { get; set; }

        public UpdateVersionInfo UpdateVersionInfoProcessData { get; set; }

        public UpdateVersionInfo UpdateVersionInfoWebJsLib { get; set; }
    }

    public class UpdateVersionInfo
    {
        public Version ProjectVersion { get; set; }

        public Version InstalledVersion { get; set; }
    }
}
