/*
 * A hierarchical collection of systems owned by a project file and registered under the name
 * "Systems".
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class SystemCollection : HierarchicalCollection<ProjectFile, SystemBase>
    {
        public SystemCollection(ProjectFile projectFile)
            : base(projectFile, "Systems", null)
        { }
    }
}
