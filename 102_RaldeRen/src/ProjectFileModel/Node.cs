/*
 * Node that keeps its parent in one NodeBase field. A parent that is not a NodeBase is stored as
 * null, and the property name is ignored.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    public class Node : NodeBase
    {
        NodeBase parentNode;
        protected override T OnGetParentNode<T>()
        {
            return parentNode as T;
        }

        protected override void OnSetParentNode<T>(T parent, string propertyName)
        {
            this.parentNode = parent as NodeBase;
        }
    }
}
