/*
 * Implements a leaf tree item that keeps its parent in a plain field set by SetParent and reports
 * an empty PropertyName. Renaming it passes the old name to the parent node's leaf collection, and
 * its parameters default to an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
    public class TreeItemBase<TRootParent> : ITreeItem
        where TRootParent : class
    {
        private string name;

        public string Name { get => name;
                             set
                             {
                                 // The old name is captured before assigning so the change check
                                 // can compare the two names.
                                 string previousName = this.GetName();
                                 name = value;
                                 LeafNameHasChanged(previousName);
                             }
                            }

        private void LeafNameHasChanged(string previousName)
        {
            IHierarchicalItem item = this;
            // Acts only when the item is attached and the name actually changed, and only if the
            // parent is an INode with a leaf collection.
            if (item.Parent != null && item.GetName() != previousName)
            {
                INode parentNode = item.Parent as INode;
                if (parentNode != null && parentNode.Leafs != null)
                    parentNode.Leafs.HierarchicalItemNameChanged(item, previousName);
            }
        }

        public string Key => ((IHierarchicalItem)this).GetFullName(hi => !string.IsNullOrEmpty(hi.PropertyName));
                              

        public TRootParent Parent => ((IHierarchicalItem)this).GetParent<TRootParent>();

        object parent;

        object IHierarchicalItem.Parent => parent;

        string IHierarchicalItem.PropertyName => string.Empty;

        public string GetName()
            => Name;

        public virtual IEnumerable<IParameter> GetParameters()
            => Enumerable.Empty<IParameter>();

        /// <summary>
        /// Null when the stored parent is not a NodeBase.
        /// </summary>
        NodeBase IHierarchicalItem<NodeBase>.Parent => parent as NodeBase;

        /// <summary>
        /// The property name is ignored; only the parent is stored, and both IHierarchicalItem
        /// Parent views read that field.
        /// </summary>
        public void SetParent(NodeBase parent, string propertyName)
        {
            this.parent = parent;
        }
    }
}
