using RaldeRen.Runtime;

namespace RaldeRen.ProjectFileModel.Internals
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Stores elements in child node trees. Elements need to be XXXElements (derived from NodeBase)
	/// Key path to elements is omitted. 
	/// Calling Count on this collection causes a complete iterator of the collection (expensive!) 
	/// This collection blends in into the xmldom, does not store extra information like the full path to an element.
	/// This is only possible if NodeBase stores a LineInfo of the xml in this case the LineNumber/LinePosition is used for compare.
	/// </summary>
	public class HierarchicalNodeCollection<TParent, TNode, TElement> :
		NodeBase, IDictionary<string, TElement>
		where TParent : class
		where TNode : NodeBase, new()
		where TElement : class, IHierarchicalItem, ITreeItem
	{

		private TParent parent;
		private string propertyName;

		public HierarchicalNodeCollection(TParent parent, string collectionPropertyName)
		{
			this.propertyName = collectionPropertyName;
			this.parent = parent;
		}

		#region Node


		/// <summary>
		/// The leaf's Key is parsed as a dotted path, so its node path is rebuilt on add.
		/// </summary>
		protected override void OnAddLeaf(ITreeItem leaf)
		{
			Add(leaf.Key, leaf as TElement);
		}



		public bool ChangeNodeName(string fullKey, string elementName)
		{
			return ChangeTreeItemName(fullKey, elementName, false);
		}
		public bool ChangeItemName(string fullKey, string elementName)
		{
			return ChangeTreeItemName(fullKey, elementName, true);
		}

		public bool ChangeItemKey(string fullKey, string newFullKey)
		{
			// The item is moved by detaching it from its parent node and adding it again under the
			// new key; empty nodes left behind are pruned.
			var cuurentItem = TryGetValue(fullKey, true);
			if (cuurentItem == null)
				return false;
			var currentParent = cuurentItem.Parent;
			if (currentParent == null)
				return false;
			// Nothing is re-added when the parent refuses the removal, and false is returned.
			var removed = currentParent.Remove(cuurentItem);
			if (removed)
			{
				RemoveLeafs(currentParent, cuurentItem);
				Add(newFullKey, cuurentItem as TElement);
			}
			return removed;
		}

		/// <summary>
		/// Only the Name changes; a leaf is found by its full key, a node by its dotted path.
		/// </summary>
		private bool ChangeTreeItemName(string fullKey, string elementName, bool leaf)
		{
			var item = TryGetValue(fullKey, leaf);
			if (item == null)
				return false;

			item.Name = elementName;
			return true;
		}


		/// <summary>
		/// Keys not found are ignored.
		/// </summary>
		public void RemoveByKeys(IEnumerable<string> fullItemKeys)
		{
			foreach (var key in fullItemKeys)
				Remove(key);
		}



		/// <summary>Adds an explicit leaf to this collection, in this no node trees are created </summary>
		/// <param name="currentNode">Node in which the leaf should be added, nodes are created if necessary</param>
		/// <param name="leaf">Leaf to add</param>
		protected virtual void OnAddLeafToNode(INode currentNode, ITreeItem leaf)
		{
			currentNode.Leafs.Add(leaf);
		}
		/// <summary>Adds an explicit node to this collection</summary>
		/// <param name="currentNode">Node in which the node should be added, nodes are created if necessary</param>
		/// <param name="key">Name of Node</param>
		protected virtual INode OnAddNewNode(INode currentNode, string key)
		{
			var node = new TNode() { Name = key };
			currentNode.Nodes.Add(node);
			return node;
		}

		/// <summary>Get Leaf based on Key</summary>
		/// <param name="currentNode">Current Node</param>
		/// <param name="key">Key to get item</param>
		/// <returns></returns>
		protected virtual ITreeItem OnGetLeafByName(INode currentNode, string key)
		{
			if (!currentNode.Leafs.Contains(key))
				return null;
			return currentNode.Leafs[key];
		}


		/// <summary>Get Node based on Key</summary>
		/// <param name="currentNode">Current Node</param>
		/// <param name="key">Key to get item</param>
		/// <returns></returns>
		protected virtual INode OnGetNodeByName(INode currentNode, string key)
		{
			if (!currentNode.Nodes.Contains(key))
				return null;
			return currentNode.Nodes[key];
		}


		/// <summary>Gets an value item by its key</summary>
		/// <param name="treeFullKey">Full key of item</param>
		/// <param name="leaf">true: itemKey=leaf; false: item= node</param>
		/// <returns></returns>
		protected ITreeItem TryGetValue(string treeFullKey, bool leaf)
		{

			// Keys are dot separated, so "A.B.C" with leaf true walks nodes A then B and looks for
			// leaf C; with leaf false it walks to node C.
			var split = treeFullKey.Split('.');
			INode node = this;
			if (split.Length > 1)
			{
				//take care about the last item (leaf or element itself)
				var end = leaf ? split.Length - 1 : split.Length;
				for (var i = 0; i < end; i++)
				{
					node = OnGetNodeByName(node, split[i]);
					if (node == null)
						return null;

				}
				// if full key == <nodes>.<leaf or element>
				if (leaf)
				{
					// if leaf = true lastEntry is leaf key
					var lastEntry = split[split.Length - 1];
					return OnGetLeafByName(node, lastEntry);
				}
				else
				{
					// if leaf = false the loop above already reached the node
					return node;
				}
			}
			else
			{
				// full key == <leaf or node>
				if (!leaf) //element itself
				{
					return OnGetNodeByName(node, treeFullKey);

				}
				else
				{
					return OnGetLeafByName(node, treeFullKey);
				}
			}
		}

		#endregion
		#region IDictionary<string, TElement> Interface

		/// <summary>
		/// Provides AS_* overloads as Dictionary (to avoid Type Conflicts with generics)
		/// </summary>
		public IDictionary<string, TElement> AsDictionary()
		{
			return this;
		}

		/// <summary>
		/// Destructs the key into fragments (splitted by '.') use the key to create the tree with the underlying elements
		/// Adds the element to the constructed tree
		/// </summary>
		/// <param name="key"></param>
		/// <param name="data"></param>

		public void Add(string key, TElement data)
		{
			// Missing nodes on the path are created, so "A.B.X" creates nodes A and B if they do
			// not exist. The element's Name is overwritten with the last fragment.
			var split = key.Split('.');
			INode node = this;
			if (split.Length > 1)
			{
				//split the fragments and use them as node names in the tree, foreach next fragment
				//go a node deeper
				for (var i = 0; i < split.Length - 1; i++)
				{
					node = OnGetNodeByName(node, split[i]) ?? OnAddNewNode(node, split[i]);
				}
				//use the last fragment as name of the element and add it
				data.Name = split[split.Length - 1];
				OnAddLeafToNode(node, data);
			}
			else
			{
				//fragment is only name, add it to data
				data.Name = key;
				OnAddLeafToNode(node, data);
			}
		}

		/// <summary>
		/// Checks whether an element with the given full key exists
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>

		public bool ContainsKey(string key)
		{
			// Only leaves count; a key that names a node returns false.
			return TryGetValue(key, true) != null;
		}

		/// <summary>
		/// Get the element by its full key and removes the node if the element is the last in this node
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>

		public bool Remove(string key)
		{
			var item = TryGetValue(key, true);
			if (item == null)
				return false;
			RemoveLeafs(item.Parent, item);
			return true;
		}

		private void RemoveLeafs(NodeBase parentParam, ITreeItem item)
		{
			if (parentParam != null && item != null)
			{
				((INode)parentParam).Leafs.Remove(item);

				// After the leaf goes, each node left empty is removed from its own parent,
				// walking upward. The walk stops at a node that still has content or has no
				// parent.
				while (parentParam != null && parentParam.Count == 0)
				{
					var child = parentParam;
					parentParam = ((IHierarchicalItem<NodeBase>)parentParam).Parent;
					if (parentParam != null)
						((INode)parentParam).Nodes.Remove(child);
				}
			}
		}


		/// <summary>
		/// Get th element with the given key
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>

		public bool TryGetValue(string key, out TElement value)
		{
			value = TryGetValue(key, true) as TElement;
			return value != null;
		}

		/// <summary>
		/// Retrieves the element with the given key from the underlying collection
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>

		public TElement this[string key]
		{
			// Missing keys throw KeyNotFoundException, unlike TryGetValue.
			get
			{
				var val = TryGetValue(key, true) as TElement;
				if (val == null)
					throw new KeyNotFoundException(key);
				return val;
			}
			set
			{
				throw new NotSupportedException("The Hierarchical Node Collection does not Support set by key");
			}
		}

		/// <summary>
		/// Iterates through the elements of the underlying collection
		/// </summary>

		ICollection<TElement> IDictionary<string, TElement>.Values
		{
			get { return AsArray(); }
		}

		/// <summary>
		/// Iterates through the keys of the underlying collection
		/// </summary>

		ICollection<string> IDictionary<string, TElement>.Keys
		{
			get
			{
				// The array is sized by a full tree walk, then filled in the same order, nodes
				// first and then leaves.
				var result = new string[ElementCount];

				IterateThroughTreeItems(this, 0,
				  (idx, itm) => { result[idx] = itm.Key; });

				return result;
			}
		}

		/// <summary>
		/// Add address and value pair
		/// </summary>
		/// <param name="item"></param>

		void ICollection<KeyValuePair<string, TElement>>.Add(KeyValuePair<string, TElement> item)
		{
			((IDictionary<string, TElement>)this).Add(item.Key, item.Value);
		}

		/// <summary>
		/// checks whether this collection contains a specific address value pair
		/// </summary>
		/// <param name="item"></param>

		bool ICollection<KeyValuePair<string, TElement>>.Contains(KeyValuePair<string, TElement> item)
		{
			return TryGetValue(item.Key, true) != null;
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="array"></param>
		/// <param name="arrayIndex"></param>

		void ICollection<KeyValuePair<string, TElement>>.CopyTo(KeyValuePair<string, TElement>[] array, int arrayIndex)
		{
			throw new NotSupportedException("HierarchicalNodeCollection does not support CopyTo");
		}

		/// <summary>
		/// removes a address value pair from this collection
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>

		bool ICollection<KeyValuePair<string, TElement>>.Remove(KeyValuePair<string, TElement> item)
		{
			return ((IDictionary<string, TElement>)this).Remove(item.Key);
		}

		#endregion

		/// <summary>
		/// Returns the number of all elements in this collection. Iteratoer Method is expensive
		/// </summary>

		public int ElementCount
		{
			get
			{
				// Walks the whole tree on every call.
				return GetElementCount(0, this);
			}
		}

		/// <summary>
		/// Iterates through al nodes and elements. pure recursion which ended when all nodes are iterated
		/// </summary>
		/// <param name="count"></param>
		/// <param name="currentNode"></param>
		/// <returns></returns>
		protected virtual int GetElementCount(int count, INode currentNode)
		{
			// Child nodes are counted first, then the leaves of this node; the order matches
			// IterateThroughTreeItems, so indexes agree.
			if (currentNode.Nodes != null)
			{
				foreach (var node in currentNode.Nodes)
				{
					count = GetElementCount(count, node);
				}
			}
			count += currentNode.Leafs?.Count ?? 0;
			return count;
		}

		/// <summary>
		/// Retrieves the complete tree as Array
		/// </summary>
		/// <returns></returns>

		public TElement[] AsArray()
		{
			var result = new TElement[ElementCount];

			IterateThroughTreeItems(this, 0,
				(idx, itm) => { result[idx] = itm; });

			return result;
		}

		/// <summary>
		/// not supportet
		/// </summary>
		/// <returns></returns>

		IEnumerator<KeyValuePair<String, TElement>> IEnumerable<KeyValuePair<string, TElement>>.GetEnumerator()
		{
			throw new NotSupportedException("The HierarchicalNodeCollection does not support GetEnumerator on KeyValuePair");
		}

		/// <summary>
		/// iterates through all nodes of the collection and invokes the delegate
		/// </summary>
		private static int IterateThroughTreeItems(INode currentNode, int idx, Action<int, TElement> invokeWithElement)
		{
			if (currentNode.Nodes != null)
			{
				foreach (var node in currentNode.Nodes)
				{
					idx = IterateThroughTreeItems(node, idx, invokeWithElement);
				}
			}
			if (currentNode.Leafs != null)
			{
				foreach (var element in currentNode.Leafs)
				{
					// A leaf that is not a TElement is passed as null.
					invokeWithElement(idx, element as TElement);
					idx++;
				}
			}
			return idx;
		}

		/// <summary>
		/// iterates through all nodes of the collection and invokes the delegate with sends the element as args
		/// </summary>
		/// <param name="invokeWithElement"></param>
		public void ForEach(Action<TElement> invokeWithElement)
		{
			IterateThroughTreeItems(this, 0, (idx, itm) => { invokeWithElement(itm); });
		}

		#region Node overwrites
		protected override string OnGetPropertyName()
		{
			return propertyName;
		}

		protected override T OnGetParentNode<T>()
		{
			return parent as T;
		}

		/// <summary>
		/// A null property name keeps the current one; a parent that is not a TParent becomes null.
		/// </summary>
		protected override void OnSetParentNode<T> (T parent, string propertyName)
		{
			if (propertyName != null)
			{
				this.propertyName = propertyName;
			}
			this.parent = (parent as TParent);
		}
		#endregion


	}
}
