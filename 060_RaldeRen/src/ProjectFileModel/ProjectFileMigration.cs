/*
 * Migration of a project file in load, change and save steps: load with its file type, apply
 * property changes, then save to a path; the async interface mirrors each step.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.ProjectFileModel;

public interface IProjectFileMigration
{
    void Load(string projectFileFullPath, ProjectFileType projectFileType);

    void Change(IEnumerable<PropertyToChange> propertiesToChange);

    void Save(string projectFileFullPath);
}

public interface IProjectFileMigrationAsync : IProjectFileMigration
{
    Task LoadAsync(string projectFileFullPath, ProjectFileType projectFileType);

    Task ChangeAsync(IEnumerable<PropertyToChange> propertiesToChange);

    Task SaveAsync(string projectFileFullPath);
}
