/*
 * Implements a tree node that keeps its children in two keyed collections, child nodes and leaf
 * items, and exposes them as one list with all nodes before all leaves. Children are materialized
 * lazily through the LazyInitializedCollection base: most members call EnsureValuesCreated first,
 * and OnAddFromValueFactory sorts the supplied items into the two collections. Each collection is
 * created on first need, so either field may still be null. Renaming a node passes the old name to
 * its parent's node collection, and Merge combines two nodes child by child by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
    public abstract class NodeBase : LazyInitializedCollection, INode, ICollection<ITreeItem>, IList, IMergable
    {
        private string name;
        /// <summary>
        /// Either field stays null until a child of that kind is added, read through INode, or
        /// merged in, so code that reads them directly checks for null first.
        /// </summary>
        protected LeafCollection leafs;
        protected NodeCollection nodes;

        /// <summary>
        /// Derived classes supply the parent and its attachment; the type argument lets the two
        /// Parent views ask for object or NodeBase.
        /// </summary>
        protected abstract T OnGetParentNode<T>() where T : class;

        protected abstract void OnSetParentNode<T>(T parent, string propertyName) where T : class;

        public string Name { get => name;
                             set
                             {
                                 // The old name is read before assigning so NodeNameHasChanged can
                                 // compare, and setting the same name leaves the parent untouched.
                                 string previousName = this.GetName();
                                 name = value; 
                                 NodeNameHasChanged(previousName);
                             }
                           }

        /// <summary>
        /// Passes GetFullName a filter that accepts items with a non-empty PropertyName; the
        /// null-conditional makes a null item count as rejected instead of throwing.
        /// </summary>
        public string Key => ((IHierarchicalItem)this).GetFullName(hi => !string.IsNullOrEmpty(hi?.PropertyName));
                            

        void IHierarchicalItem<NodeBase>.SetParent(NodeBase parent, string propertyName) 
            => this.OnSetParentNode(parent, propertyName);

        /// <summary>
        /// Does nothing when the node is detached or the name is unchanged. Reading Nodes through
        /// INode materializes the parent and creates its node collection if needed.
        /// </summary>
        public void NodeNameHasChanged(string previousName)
        {
            IHierarchicalItem item = this;
            if (item.Parent != null && item.GetName() != previousName)
                (item.Parent as INode)?.Nodes?.HierarchicalItemNameChanged(item,previousName);
        }

        /// <summary>
        /// Maps a combined index onto one collection. Indexes below the node count go to nodes, and
        /// the rest go to leafs shifted down by that count: with 2 nodes and 3 leafs, index 3
        /// becomes leaf 1. If neither branch applies, nothing is invoked.
        /// </summary>
        protected void InvokeInCollections(int index, Action<int> invokeInNodes, Action<int> invokeInLeafs)
        {
            if (nodes != null && index < nodes.Count)
                invokeInNodes(index);
            else if (leafs != null)
                invokeInLeafs(index - (nodes?.Count ?? 0));
        }

        /// <summary>
        /// Routes on whether the item is a NodeBase and creates the target collection first, so the
        /// callbacks can use the field without a null check.
        /// </summary>
        protected void InvokeInCollections(ITreeItem item, Action<NodeBase> invokeInNodes, Action<ITreeItem> invokeInLeafs)
        {
            if (item is NodeBase node)
            {
                CreateNodeCollectionIfEmpty();
                invokeInNodes(node);
            }
            else
            {
                CreateLeafCollectionIfEmpty();
                invokeInLeafs(item);
            }
        }

        /// <summary>
        /// Unlike the Action overload, this creates nothing. When the target collection is null it
        /// returns default, so Contains and Remove give false for a kind that was never stored.
        /// </summary>
        protected TResult InvokeInCollections<TResult>(ITreeItem item, Func<NodeBase, TResult> invokeInNodes, Func<ITreeItem, TResult> invokeInLeafs)
            => item is NodeBase node
                ? (nodes == null ? default(TResult) : invokeInNodes(node))
                : (leafs == null ? default(TResult) : invokeInLeafs(item));

        /// <summary>
        /// Nodes go straight into nodes, while leaves pass through the virtual OnAddLeaf so derived
        /// classes can intercept them.
        /// </summary>
        public void Add(ITreeItem item)
        {
            EnsureValuesCreated();
            InvokeInCollections
            (
                item
              , node => nodes.Add(node)
              , leaf => OnAddLeaf(leaf)
            );
        }

        protected virtual void OnAddLeaf(ITreeItem leaf) 
            => leafs.Add(leaf);
        

        /// <summary>
        /// Clears the existing collections but keeps their instances, then calls ClearFactory on
        /// the base.
        /// </summary>
        public void Clear()
        {
            nodes?.Clear();
            leafs?.Clear();
            ClearFactory();
        }

        public bool Contains(ITreeItem item)
        {
            EnsureValuesCreated();

            return InvokeInCollections
            (
                item
              , node => nodes.Contains(node)
              , leaf => leafs.Contains(leaf)
            );
        }

        /// <summary>
        /// Copies nodes first and leafs after them, the same order as the combined index and the
        /// enumerator.
        /// </summary>
        public void CopyTo(ITreeItem[] array, int arrayIndex)
        {
            EnsureValuesCreated();

            if (nodes != null)
            {
                Array.Copy(((IEnumerable<ITreeItem>)nodes).ToArray(), 0, array, arrayIndex, nodes.Count);
                arrayIndex += nodes.Count;
            }

            if (leafs != null)
                Array.Copy(leafs.ToArray(), 0, array, arrayIndex, leafs.Count);
                
        }

        /// <summary>
        /// Children are materialized before counting, so reading Count can run the value factory.
        /// </summary>
        public int Count { get { EnsureValuesCreated(); return (nodes == null ? 0 : nodes.Count) + (leafs == null ? 0 : leafs.Count); } }

        public bool IsReadOnly => false;

        public bool Remove(ITreeItem item)
        {
            EnsureValuesCreated();

            return this.InvokeInCollections
            (
                item
              , node => nodes.Remove(node)
              , leaf => leafs.Remove(leaf)
            );
        }

        public IEnumerator<ITreeItem> GetEnumerator()
        {
            EnsureValuesCreated();

            return new TreeItemEnumerator
            (
                nodes == null ? null : ((IEnumerable<ITreeItem>)nodes).GetEnumerator()
              , leafs == null ? null : leafs.GetEnumerator()
            );
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Avoids materializing: before values are created, the node counts as empty only when
        /// there is no ValueFactory to supply children.
        /// </summary>
        bool INode.IsEmpty 
            => ValuesCreated
                ? (leafs == null || leafs.Count==0) && (nodes == null || nodes.Count==0)
                : ValueFactory == null;

        /// <summary>
        /// Materializes and creates the collection on demand, so this view never returns null for a
        /// NodeBase.
        /// </summary>
        HierarchicalKeyedCollection<NodeBase, string, ITreeItem> INode.Leafs
        {
            get
            {
                EnsureValuesCreated();
                CreateLeafCollectionIfEmpty();
                return leafs;
            }
        }

        HierarchicalKeyedCollection<NodeBase, string, INode> INode.Nodes
        {
            get
            {
                EnsureValuesCreated();
                CreateNodeCollectionIfEmpty();
                return nodes;
            }
        }

        private void CreateNodeCollectionIfEmpty()
            => CreateNodeCollectionIfEmpty(0);

        private void CreateNodeCollectionIfEmpty(int size)
        {
            if (nodes == null)
                nodes = new NodeCollection(this);
        }

        private void CreateLeafCollectionIfEmpty()
            => CreateLeafCollectionIfEmpty(0);



        private void CreateLeafCollectionIfEmpty(int size)
        {
            if (leafs == null)
                leafs = new LeafCollection(this);
        }

        /// <summary>
        /// Receives the factory's items and sends each INode to nodes. Anything else is cast to
        /// ITreeItem and passed through OnAddLeaf.
        /// </summary>
        protected override void OnAddFromValueFactory(ICollection enumerable)
        {
            int size = enumerable.Count;

            foreach (object obj in enumerable)
            {
                if (obj is INode node)
                {
                    CreateNodeCollectionIfEmpty(size);
                    nodes.Add(node);
                }
                else
                {
                    CreateLeafCollectionIfEmpty(size);
                    OnAddLeaf(obj as ITreeItem);
                }
            }
        }

        /// <summary>
        /// Both Parent views come from OnGetParentNode, typed either as object or as NodeBase.
        /// </summary>
        object IHierarchicalItem.Parent => this.OnGetParentNode<object>();

        string IHierarchicalItem.PropertyName => OnGetPropertyName();

        public string GetName()
            => Name;

        /// <summary>
        /// Returns null rather than an empty sequence.
        /// </summary>
        public IEnumerable<IParameter> GetParameters()
            => null;

        NodeBase IHierarchicalItem<NodeBase>.Parent => this.OnGetParentNode<NodeBase>();
        



        /// <summary>
        /// Returns the total count taken before the add.
        /// </summary>
        int IList.Add(object value)
        {
            EnsureValuesCreated();
            int count = this.Count;
            this.Add((ITreeItem)value);
            return count;
        }

        void IList.Clear()
            => Clear();

        bool IList.Contains(object value)
            => Contains((ITreeItem)value);

        /// <summary>
        /// Returns -1 when no collection exists for the item's kind. A leaf's index is shifted up
        /// by the node count, so with 2 nodes leaf 0 reports 2, while a missing leaf stays -1.
        /// </summary>
        int IList.IndexOf(object value)
        {
            EnsureValuesCreated();

            ITreeItem item = value as ITreeItem;
            if (item is NodeBase ? nodes == null : leafs == null)
                return -1;

            return InvokeInCollections(item
                                       , node => nodes.IndexOf(node)
                                       , leaf => { int lidx = leafs.IndexOf(leaf); return lidx < 0 ? lidx : lidx + (nodes?.Count ?? 0); });
        }

        /// <summary>
        /// The index is combined: a node is inserted at it directly, and a leaf at index minus the
        /// node count, so index 4 with 2 nodes puts the leaf at leaf position 2.
        /// </summary>
        void IList.Insert(int index, object value)
        {
            EnsureValuesCreated();

            InvokeInCollections(value as ITreeItem
                              , node => nodes.Insert(index, node)
                              , leaf => 
                                     {
                                         int nodeCount = nodes?.Count ?? 0;
                                         leafs.Insert(index - nodeCount, leaf);
                                     });
        }

        bool IList.IsFixedSize => false;

        bool IList.IsReadOnly => IsReadOnly;







        void IList.Remove(object value)
            => InvokeInCollections
            (
                value as ITreeItem
              , node => nodes.Remove(node)
              , leaf => leafs.Remove(leaf)
            );

        void IList.RemoveAt(int index)
        {
            InvokeInCollections(index, nidx => ((IList)nodes).RemoveAt(nidx)
                              , lidx => ((IList)leafs).RemoveAt(lidx));
        }

        object IList.this[int index]
        {
            get
            {
                // Stays null when the index falls in neither collection.
                object result = null;

                InvokeInCollections (index
                                   , nidx => result = ((IList)nodes)[nidx]
                                   , lidx => result = ((IList)leafs)[lidx]);
                return result;
            }
            set
            {
                // The target collection is chosen by the new value's kind, not by where the index
                // falls; a leaf's index is shifted down by the node count.
                InvokeInCollections
                (
                    value as ITreeItem
                  , node => ((IList)nodes)[index] = node
                  , leaf => ((IList)leafs)[index - (nodes?.Count ?? 0)] = leaf
                );
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            EnsureValuesCreated();

            if (nodes != null)
            {
                Array.Copy(((IEnumerable<ITreeItem>)nodes).ToArray(), 0, array, index, nodes.Count);
                index += nodes.Count;
            }

            if (leafs != null)
                Array.Copy(leafs.ToArray(), 0, array, index, leafs.Count);
        }

        int ICollection.Count => Count;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => null;

        #region Merge
        /// <summary>
        /// Matches right items to left ones by Name: a match is merged with the strategy, and any
        /// other item is added to the left collection, which is returned. Left {A,B} and right
        /// {B,C} give {A,B,C} with B merged. A null side yields the other side.
        /// </summary>
        private static T MergeCollection<T, TItm>(T lhItems, T rhItems, MergeStrategy strategy)
            where T : HierarchicalKeyedCollection<NodeBase, string, TItm>
            where TItm : ITreeItem
        {
            if (lhItems == null)
                return rhItems;

            if (rhItems == null)
                return lhItems;

            foreach (TItm rhItem in rhItems)
                if (lhItems.TryGetValue( rhItem.Name, out TItm lhItem))
                    lhItem.Merge(rhItem, strategy);
                else
                    lhItems.Add(rhItem);

            return lhItems;
        }

        public object Merge(object rhObject, MergeStrategy strategy)
        {
            // This node's collections are created first whenever the right side has them, so
            // MergeCollection never hands back the right node's own collection instance. A right
            // object that is not a NodeBase leaves this node as it was, and either way the result
            // is this.
            if (rhObject is NodeBase rhNodeBase)
            {
                if (rhNodeBase.nodes != null)
                    CreateNodeCollectionIfEmpty();
                if (rhNodeBase.leafs != null)
                    CreateLeafCollectionIfEmpty();
                this.nodes
                    = MergeCollection<NodeCollection, INode>(this.nodes, rhNodeBase.nodes, strategy);
                this.leafs
                    = MergeCollection<LeafCollection, ITreeItem>(this.leafs, rhNodeBase.leafs, strategy);
            }
            return this;
        }

        #endregion

        /// <summary>
        /// The empty default makes a node fail the non-empty PropertyName test used by Key.
        /// </summary>
        protected virtual string OnGetPropertyName()
            => string.Empty;

        protected NodeBase()
        {
        }

        #region LeafCollection

        /// <summary>
        /// Leaves are keyed by their Name.
        /// </summary>
        protected class LeafCollection : HierarchicalKeyedCollection<NodeBase, string, ITreeItem>
        {
            internal LeafCollection(NodeBase parent) : base(parent, string.Empty)
            {
            }

            protected override string GetKeyForItem(ITreeItem item)
                => item.Name;
        }


        #endregion

        #region NodeCollection

        /// <summary>
        /// Adds an ITreeItem view of its nodes so the enumerator and CopyTo can handle nodes and
        /// leafs alike; nodes are keyed by Name.
        /// </summary>
        protected class NodeCollection : HierarchicalKeyedCollection<NodeBase, string, INode>, IEnumerable<ITreeItem>
        {
            internal NodeCollection(NodeBase parent) : base(parent, string.Empty)
            {
            }

            IEnumerator<ITreeItem> IEnumerable<ITreeItem>.GetEnumerator() 
                => ((IEnumerable<INode>)this).Select(itm => (ITreeItem)itm).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

            protected override string GetKeyForItem(INode item) => item.Name;
        }

        #endregion

        #region TreeItemEnumerator

        /// <summary>
        /// Walks the node enumerator and then switches once to the leaf enumerator; either one may
        /// be null.
        /// </summary>
        private class TreeItemEnumerator : IEnumerator<ITreeItem>
        {
            private IEnumerator<ITreeItem> nodes;
            private IEnumerator<ITreeItem> leafs;
            private volatile bool enumeratingLeafs;

            internal TreeItemEnumerator(IEnumerator<ITreeItem> nodes, IEnumerator<ITreeItem> leafs)
            {
                this.nodes = nodes;
                this.leafs = leafs;
            }

            /// <summary>
            /// Reads from whichever enumerator is active.
            /// </summary>
            public ITreeItem Current => !enumeratingLeafs ? nodes.Current : leafs.Current;

            public void Dispose()
            {
                leafs?.Dispose();
                nodes?.Dispose();
                leafs = null;
                nodes = null;
            }

            object IEnumerator.Current => Current;

            public bool MoveNext()
            {
                // Once the nodes are exhausted the flag flips, and later calls go only to leafs.
                if (enumeratingLeafs)
                    return leafs.MoveNext();

                if (nodes != null && nodes.MoveNext())
                    return true;

                if (leafs != null)
                {
                    enumeratingLeafs = true;
                    return leafs.MoveNext();
                }

                return false;
            }

            public void Reset()
            {
                leafs?.Reset();
                nodes?.Reset();
                // Clearing the flag makes enumeration start again at the nodes.
                enumeratingLeafs = false;
            }
        }

        #endregion
    }
}
