/*
 * Declares a collection whose hierarchical items can be looked up, removed by name, and told about
 * renames.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public interface IHierarchicalCollection
    {
        IHierarchicalItem GetNamedElement(string name);
        bool RemoveNamedElement(string name);
        void HierarchicalItemNameChanged( IHierarchicalItem item, string previousName);
    }
}
