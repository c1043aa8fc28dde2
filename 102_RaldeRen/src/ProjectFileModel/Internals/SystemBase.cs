/*
 * Abstract base for systems under a ProjectFile: each is named after its runtime type and must
 * support lookup by localizable key.
 */
using System.Collections.Concurrent;


namespace RaldeRen.ProjectFileModel.Internals
{
    public abstract class SystemBase : ItemDefinitionBase<ProjectFile>
    {

        public abstract bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem);

        public override string GetName()
            => this.GetType().Name;

    }
}
