/*
 * Declares a tree node that holds keyed child nodes and leaves and reports whether it is empty.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public interface INode : ITreeItem
    {
        bool IsEmpty { get; }
        HierarchicalKeyedCollection<NodeBase, string, INode> Nodes { get; }
        HierarchicalKeyedCollection<NodeBase, string,  ITreeItem> Leafs { get; }
    }
}
