// STAND-IN: replaces the studio's open solution (RaldeRen.IDE.ProjectManagement, part of the studio
// host, not in the tree): the projects it holds. An existing project is opened from the project
// database file (.vw7) beside its project file; new projects need the studio's templates.
using System;
using System.Collections.Generic;
using System.IO;
using RaldeRen.IDE.ProjectManagement.Base;
using RaldeRen.Provider;

namespace RaldeRen.IDE.ProjectManagement
{
    public class Solution
    {
        private readonly List<Project> projects = new List<Project>();

        public Solution(string fullName)
        {
            this.SolutionFullName = fullName;
        }

        public string SolutionFullName { get; }

        public IEnumerable<Project> Projects => this.projects;

        public Project AddExistingProject(string projectFullName)
        {
            var project = new Project(ProjectFactory.CreateProject(Path.ChangeExtension(projectFullName, ".vw7")));
            this.projects.Add(project);
            return project;
        }

        public Project AddNewProject(ProjectCreateInfo projectCreateInfo)
        {
            throw new NotSupportedException("The studio's project templates are not installed here.");
        }

        internal void Close()
        {
            foreach (var project in this.projects)
                project.RaldeRenProject?.Dispose();
            this.projects.Clear();
        }
    }
}
