/*
 * Registers the category under the concrete type and Name, so Name must be set before Init; one
 * type can serve several categories.
 */
using RaldeRen.ProjectFileModel;

namespace RaldeRen.SystemLogging
{
    public abstract class NamedLoggingEventManager : LoggingEventManager
    {
        protected NamedLoggingEventManager() { }
        
        public string Name { get; internal set; }

        protected override Category OnAddCategory(ProjectFile projectFile)
        {
            return projectFile.AddCategory(this.GetType(), this.Name);
        }
    }
}
