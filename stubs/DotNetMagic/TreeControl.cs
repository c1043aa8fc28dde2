// Stand-in for Crownwood.DotNetMagic.Controls.TreeControl and its node types: a UserControl that
// shows its nodes in a WinForms TreeView. Only the members the property pages call; the look
// settings (group colours, fonts, lines) are kept as values and not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public delegate void NodeEventHandler(TreeControl tc, NodeEventArgs e);

    public enum SelectMode { Single, Multiple, OneNode, Node }

    public enum TreeControlStyles { Explorer, Group, List }

    public enum TreeBorderStyle { None, Solid, Theme, NoBorder }

    public enum GroupBorderStyle { None, AllEdges, BottomEdge, Rounded }

    public enum GroupColoring { ControlProperties, Office2003Light, Office2003Dark, Normal }

    public enum LineBoxVisibility { Nowhere, None, Everywhere, OnlyBelowRoot }

    public enum TreeGradientColoring { VerySoftVertical, SoftVertical, MediumVertical, StrongVertical, BackgroundLeftRight }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(Node node)
        {
            Node = node;
        }

        public Node Node { get; }
    }

    /// <summary>
    /// A tree entry: its text and child nodes; it keeps the TreeView node that shows it.
    /// </summary>
    public class Node
    {
        internal readonly TreeNode treeNode;

        public Node()
            : this(string.Empty)
        {
        }

        public Node(string text)
        {
            treeNode = new TreeNode(text) { Tag = this };
            Nodes = new NodeCollection(treeNode.Nodes, this);
        }

        public string Text
        {
            get { return treeNode.Text; }
            set { treeNode.Text = value; }
        }

        public object Tag { get; set; }

        public int ImageIndex
        {
            get { return treeNode.ImageIndex; }
            set { treeNode.ImageIndex = value; }
        }

        public NodeCollection Nodes { get; }

        public Node Parent { get; internal set; }

        public bool IsExpanded
        {
            get { return treeNode.IsExpanded; }
        }

        public void Expand()
        {
            treeNode.Expand();
        }

        public void Collapse()
        {
            treeNode.Collapse();
        }

        /// <summary>
        /// Makes this node the selected node of its tree.
        /// </summary>
        public void Select()
        {
            if (treeNode.TreeView != null)
            {
                treeNode.TreeView.SelectedNode = treeNode;
            }
        }

        public override string ToString()
        {
            return Text;
        }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly TreeNodeCollection items;
        private readonly Node owner;

        internal NodeCollection(TreeNodeCollection items, Node owner)
        {
            this.items = items;
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Node this[int index]
        {
            get { return (Node)items[index].Tag; }
        }

        public int Add(Node node)
        {
            node.Parent = owner;
            return items.Add(node.treeNode);
        }

        public void Remove(Node node)
        {
            items.Remove(node.treeNode);
            node.Parent = null;
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            foreach (TreeNode treeNode in items)
            {
                yield return (Node)treeNode.Tag;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The tree: a TreeView filling the control; AfterSelect reports the selected Node.
    /// </summary>
    public class TreeControl : UserControl
    {
        private readonly TreeView treeView;

        public TreeControl()
        {
            treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            Controls.Add(treeView);
            Nodes = new NodeCollection(treeView.Nodes, null);
            treeView.AfterSelect += (sender, e) => AfterSelect?.Invoke(this, new NodeEventArgs(e.Node?.Tag as Node));
        }

        public event NodeEventHandler AfterSelect;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NodeCollection Nodes { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Node SelectedNode
        {
            get { return treeView.SelectedNode?.Tag as Node; }
            set { treeView.SelectedNode = value?.treeNode; }
        }

        public Node FocusNode { get; set; }

        public SelectMode SelectMode { get; set; }

        public bool LabelEdit
        {
            get { return treeView.LabelEdit; }
            set { treeView.LabelEdit = value; }
        }

        public string PathSeparator
        {
            get { return treeView.PathSeparator; }
            set { treeView.PathSeparator = value; }
        }

        public int ImageIndex
        {
            get { return treeView.ImageIndex; }
            set { treeView.ImageIndex = value; }
        }

        public Color HotBackColor { get; set; }
        public Color HotForeColor { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color SelectedNoFocusBackColor { get; set; }
        public new TreeBorderStyle BorderStyle { get; set; }
        public LineBoxVisibility LineVisibility { get; set; }
        public int LineWidth { get; set; }
        public Color GroupBackColor { get; set; }
        public GroupBorderStyle GroupBorderStyle { get; set; }
        public GroupColoring GroupColoring { get; set; }
        public int GroupExtraHeight { get; set; }
        public int GroupExtraLeft { get; set; }
        public Font GroupFont { get; set; }
        public bool GroupGradientBack { get; set; }
        public TreeGradientColoring GroupGradientColoring { get; set; }
        public Color GroupHotBackColor { get; set; }
        public FontStyle GroupHotFontStyle { get; set; }
        public Color GroupHotForeColor { get; set; }
        public bool GroupHotTrack { get; set; }
        public Color GroupLineColor { get; set; }
        public Color GroupSelectedBackColor { get; set; }
        public FontStyle GroupSelectedFontStyle { get; set; }
        public Color GroupSelectedForeColor { get; set; }
        public Color GroupSelectedNoFocusBackColor { get; set; }
        public TextRenderingHint GroupTextRenderingHint { get; set; }
        public bool GroupUseHotFontStyle { get; set; }
        public bool GroupUseSelectedFontStyle { get; set; }

        public TreeControlStyles TreeControlStyle { get; private set; }

        public void SetTreeControlStyle(TreeControlStyles style)
        {
            TreeControlStyle = style;
        }
    }
}
