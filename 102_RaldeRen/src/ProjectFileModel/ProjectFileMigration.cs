/*
 * Migrates a development project file in three calls that must run in order. Load parses the file,
 * Change stamps the global config with version and timestamps and then applies property edits, and
 * Save writes the result to a given path. Edits are located by hierarchical item key. One
 * server-project key is instead handled directly on the client config.
 */
using System;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class ProjectFileMigration : IProjectFileMigration
	{
		private ProjectFile projectFile;

		public void Load(string projectFileFullPath, ProjectFileType projectFileType)
		{
			// Any other file type throws before loading, so an earlier loaded projectFile stays
			// unchanged.
			if (projectFileType != ProjectFileType.Development)
			{
				throw new NotSupportedException(String.Format("Project file of type '{0}' is not supported!", projectFileType));
			}
			ProjectFileFactoryXaml factory = new ProjectFileFactoryXaml();
			this.projectFile = factory.LoadProjectFile(projectFileFullPath);
		}

		public void Change(IEnumerable<PropertyToChange> propertiesToChange)
		{
            // Needs Load to have run first and the file to contain a ProjectSystem.
            GlobalConfig globalConfig = this.projectFile.GetSystem<ProjectSystem>().GlobalConfig;
            if (globalConfig != null)
            {
                globalConfig.RaldeRenVersion = "7.3"; 
                globalConfig.DBVersion = ProjectFile.Version.ToString();
                // Both dates take the current local time formatted with the invariant culture, so
                // they differ only by the gap between the two calls.
                globalConfig.DateCreated = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                globalConfig.DateLastModified = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            foreach (PropertyToChange change in propertiesToChange)
			{
                // For this key only ServerProjectName is applied, to the first server project
                // config; other property names on it are ignored.
                if (change.HierarchicalItemKey == "Systems[ProjectSystem].ClientConfig[ClientConfig].ServerProjectConfigs[0]")
                {
                    if (change.PropertyName == "ServerProjectName")
                    {
                        ClientConfig clientConfig = this.projectFile.GetSystem<ProjectSystem>().ClientConfig;
                        if (clientConfig != null)
                        {
                            clientConfig.ServerProjectConfigs[0].ServerProjectName = change.Value.ToString();
                        }
                    }
                }
                else
                {
                    // Every other key goes through generic lookup and then a property set by name.
                    IHierarchicalItem hierarchicalItem = this.projectFile.GetHierarchicalItem(change.HierarchicalItemKey);
                    hierarchicalItem.SetPropertyByName(change.PropertyName, change.Value);
                }
			}
		}

		public void Save(string projectFileFullPath)
		{
			ProjectFileFactoryXaml factory = new ProjectFileFactoryXaml();
			// The target path may differ from the loaded one, so a migrated copy can be written
			// elsewhere.
			factory.SaveProjectFile(projectFileFullPath, this.projectFile);
		}		
	}
}
