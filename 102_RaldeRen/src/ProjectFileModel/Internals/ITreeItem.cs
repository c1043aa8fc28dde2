/*
 * Declares a tree item under a NodeBase parent, with a settable name and a key.
 */
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
    public interface ITreeItem : IHierarchicalItem<NodeBase>
    {
        string Name { get; set; }
        string Key { get; }
    }
}
