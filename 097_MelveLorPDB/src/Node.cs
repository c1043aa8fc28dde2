using System;
using System.Collections;
using System.Collections.Generic;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// A node of a system's tree. It is addressed by its key, which is unique within its system, and
   /// knows its parent by key. DBParameters hold the database values the node was built from.
   /// </summary>
   [Serializable]
   public class Node
   {
      private readonly NodeCollection _children = new NodeCollection();

      public Node(SystemTypes systemType, NodeTypes nodeType, string text, string key, string parentKey)
      {
         SystemType = systemType;
         NodeType = nodeType;
         Text = text;
         Key = key;
         ParentKey = parentKey;
         DBParameters = new DBParameterDictionary();
      }

      public SystemTypes SystemType { get; set; }
      public NodeTypes NodeType { get; set; }
      public string Text { get; set; }
      public string Key { get; set; }
      public string ParentKey { get; set; }
      public string Symbol { get; set; }
      public string SymbolSelected { get; set; }
      public string HelpId { get; set; }
      public int OrderNum { get; set; }
      public EditFunctions Functions { get; set; }
      public DBParameterDictionary DBParameters { get; set; }

      /// <summary>
      /// The configuration of the node's parameters; null when the data layer gives none.
      /// </summary>
      public NodeConfiguration Config { get; set; }

      /// <summary>
      /// The direct sub nodes, in the order they were added.
      /// </summary>
      public NodeCollection Children
      {
         get { return _children; }
      }

      /// <summary>
      /// The changed database values become the node's values.
      /// </summary>
      public void ApplyChanges()
      {
         DBParameters.ApplyChanges();
      }

      /// <summary>
      /// The database values go back to the ones the node was read with.
      /// </summary>
      public void RejectChanges()
      {
         DBParameters.RejectChanges();
      }

      public override string ToString()
      {
         return Text;
      }
   }

   /// <summary>
   /// The root of a system's tree. Every node added below it is also kept in FlatNodes, so that any
   /// node can be found by its key.
   /// </summary>
   [Serializable]
   public class RootNode : Node
   {
      private readonly NodeCollection _flatNodes = new NodeCollection();

      public RootNode(SystemTypes systemType, string text, string key)
         : base(systemType, NodeTypes.RootNode, text, key, null)
      {
         _flatNodes.Add(this);
      }

      /// <summary>
      /// All nodes of the tree, the root included, by key.
      /// </summary>
      public NodeCollection FlatNodes
      {
         get { return _flatNodes; }
      }

      /// <summary>
      /// Adds the node below its parent (found by ParentKey; the root when there is none). A node
      /// whose key is already in the tree replaces the old one.
      /// </summary>
      public Node AddSubNode(Node node)
      {
         return InsertSubNode(-1, node);
      }

      public Node InsertSubNode(int index, Node node)
      {
         if (node == null) return null;

         Node old = _flatNodes[node.Key];
         if (old != null && old != this) RemoveSubNode(old);

         Node parent = (node.ParentKey != null ? _flatNodes[node.ParentKey] : null) ?? this;
         if (index < 0 || index > parent.Children.Count) parent.Children.Add(node);
         else parent.Children.Insert(index, node);

         _flatNodes.Add(node);
         // Sub nodes the node already had come into the tree with it.
         foreach (Node child in node.Children) AddToFlat(child);
         return node;
      }

      private void AddToFlat(Node node)
      {
         _flatNodes.Add(node);
         foreach (Node child in node.Children) AddToFlat(child);
      }

      /// <summary>
      /// Removes the node with the key and all nodes below it; false when the key is unknown.
      /// </summary>
      public bool RemoveSubNode(string key)
      {
         Node node = key == null ? null : _flatNodes[key];
         if (node == null || node == this) return false;
         return RemoveSubNode(node);
      }

      public bool RemoveSubNode(Node node)
      {
         if (node == null || node == this) return false;

         Node parent = node.ParentKey != null ? _flatNodes[node.ParentKey] : null;
         if (parent != null) parent.Children.Remove(node);
         else Children.Remove(node);

         RemoveFromFlat(node);
         return true;
      }

      private void RemoveFromFlat(Node node)
      {
         foreach (Node child in node.Children) RemoveFromFlat(child);
         _flatNodes.Remove(node.Key);
      }
   }

   /// <summary>
   /// Nodes in order, with a lookup by key; the key indexer gives null for an unknown key.
   /// </summary>
   [Serializable]
   public class NodeCollection : IEnumerable<Node>, ICollection
   {
      private readonly List<Node> _list = new List<Node>();
      private readonly Dictionary<string, Node> _byKey = new Dictionary<string, Node>();

      public Node this[string key]
      {
         get
         {
            Node node;
            return key != null && _byKey.TryGetValue(key, out node) ? node : null;
         }
      }

      public Node this[int index]
      {
         get { return _list[index]; }
      }

      public int Count
      {
         get { return _list.Count; }
      }

      public void Add(Node node)
      {
         Insert(_list.Count, node);
      }

      public void Insert(int index, Node node)
      {
         if (node.Key != null)
         {
            Node old;
            if (_byKey.TryGetValue(node.Key, out old)) _list.Remove(old);
            _byKey[node.Key] = node;
         }
         _list.Insert(Math.Min(index, _list.Count), node);
      }

      public bool Remove(Node node)
      {
         if (node.Key != null && _byKey.ContainsKey(node.Key) && _byKey[node.Key] == node) _byKey.Remove(node.Key);
         return _list.Remove(node);
      }

      public bool Remove(string key)
      {
         Node node = this[key];
         return node != null && Remove(node);
      }

      public bool Contains(string key)
      {
         return key != null && _byKey.ContainsKey(key);
      }

      public bool Contains(Node node)
      {
         return _list.Contains(node);
      }

      public int IndexOf(Node node)
      {
         return _list.IndexOf(node);
      }

      public void Clear()
      {
         _list.Clear();
         _byKey.Clear();
      }

      public IEnumerator<Node> GetEnumerator()
      {
         // A copy, so that a caller may change the tree while it walks it.
         return new List<Node>(_list).GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      public void CopyTo(Array array, int index)
      {
         ((ICollection)_list).CopyTo(array, index);
      }

      public bool IsSynchronized
      {
         get { return false; }
      }

      public object SyncRoot
      {
         get { return this; }
      }
   }
}
