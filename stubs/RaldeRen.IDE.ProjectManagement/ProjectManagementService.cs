// STAND-IN: replaces the studio's project management service (RaldeRen.IDE.ProjectManagement, part
// of the studio host, not in the tree). A plain stand-in: no studio is installed here, so it knows no
// installed versions and no templates, and making, copying or updating solutions from templates is
// refused. Opening a solution opens the projects its .sln lists (the .vw7 beside each project file)
// through the provider, so that the wizard's process-data jobs can run on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RaldeRen.IDE.ProjectManagement.Base;
using RaldeRen.IDE.ProjectManagement.Exceptions;

namespace RaldeRen.IDE.ProjectManagement
{
    public class ProjectManagementService : IDisposable
    {
        private const string NoStudio = "The studio's project management (templates, solution update) is not installed here.";

        private static readonly Regex SolutionProjectLine =
            new Regex("^Project\\(\"[^\"]*\"\\)\\s*=\\s*\"[^\"]*\"\\s*,\\s*\"(?<path>[^\"]+\\.csproj)\"", RegexOptions.Multiline);

        /// <summary>The studio versions installed on this machine: none here.</summary>
        public IEnumerable<string> InstalledVersions => Enumerable.Empty<string>();

        public Solution CurrentSolution { get; private set; }

        /// <summary>The templates of an installed studio version: none here.</summary>
        public IEnumerable<TemplateInformation> GetTemplateInformations(string version)
        {
            return Enumerable.Empty<TemplateInformation>();
        }

        public void OpenSolution(string solutionFullName)
        {
            if (this.CurrentSolution != null)
                throw new SolutionAlreadyOpenedException(this.CurrentSolution.SolutionFullName);
            var solution = new Solution(solutionFullName);
            var folder = Path.GetDirectoryName(Path.GetFullPath(solutionFullName));
            foreach (Match match in SolutionProjectLine.Matches(File.ReadAllText(solutionFullName)))
            {
                var projectFile = Path.Combine(folder, match.Groups["path"].Value.Replace('\\', Path.DirectorySeparatorChar));
                solution.AddExistingProject(projectFile);
            }
            this.CurrentSolution = solution;
        }

        public void CloseSolution()
        {
            this.CurrentSolution?.Close();
            this.CurrentSolution = null;
        }

        public void Dispose()
        {
            this.CloseSolution();
        }

        public void CreateSolution(SolutionCreateInfo solutionCreateInfo)
        {
            if (this.CurrentSolution != null)
                throw new SolutionAlreadyOpenedException(this.CurrentSolution.SolutionFullName);
            throw new NotSupportedException(NoStudio);
        }

        public string ProjectSaveAs(string projectFullName, string saveAsProjectPath, string saveAsProjectName, string saveAsServerProjectName, string saveAsServerComputerName)
        {
            throw new NotSupportedException(NoStudio);
        }

        public UpdateSolutionInfo GetUpdateSolutionInfo(string solutionFullName)
        {
            throw new NotSupportedException(NoStudio);
        }

        public Task<UpdateSolutionInfo> GetUpdateSolutionInfoAsync(string solutionFullName)
        {
            return Task.Run(() => this.GetUpdateSolutionInfo(solutionFullName));
        }

        public void UpdateSolution(UpdateSolutionInfo updateSolutionInfo)
        {
            throw new NotSupportedException(NoStudio);
        }

        public Task UpdateSolutionAsync(UpdateSolutionInfo updateSolutionInfo)
        {
            return Task.Run(() => this.UpdateSolution(updateSolutionInfo));
        }
    }
}
