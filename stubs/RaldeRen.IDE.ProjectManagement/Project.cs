// STAND-IN: replaces the studio's project of a solution (RaldeRen.IDE.ProjectManagement.Project,
// part of the studio host, not in the tree). It holds the server project opened through the
// provider (RaldeRen.Provider) and saves it; the studio's solution bookkeeping is not here.
using System;
using System.Collections.Generic;
using RaldeRen.IDE.ProjectManagement.Base;
using RaldeRen.Provider;

namespace RaldeRen.IDE.ProjectManagement
{
    public class Project
    {
        public Project(IProject raldeRenProject)
        {
            this.RaldeRenProject = raldeRenProject;
        }

        /// <summary>
        /// The project database of this solution project.
        /// </summary>
        public IProject RaldeRenProject { get; }

        /// <summary>
        /// Saves the project: the studio writes its project file; here the project database is saved.
        /// </summary>
        public void Save()
        {
            this.RaldeRenProject?.Save();
        }

        /// <summary>
        /// The item template folders of the project's studio version: none here (no studio installed).
        /// </summary>
        public IEnumerable<ItemTemplateFolder> GetItemTemplateInfos()
        {
            return new List<ItemTemplateFolder>();
        }

        public void AddItem(ItemTemplateInfo itemTemplateInfo)
        {
            throw new NotSupportedException("The studio's item templates are not installed here.");
        }
    }
}
