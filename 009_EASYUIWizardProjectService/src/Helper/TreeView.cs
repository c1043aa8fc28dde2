/*
 * Builds a WPF tree from dotted component instance paths. AddNodes splits each path into one flat
 * node per segment and merges it into overAllNodeList, reusing existing nodes that match.
 * AddChildNodes then hangs each node under its ParentId recursively, starting from the level-0
 * entries. overAllNodeList is rebuilt on every AddNodes call and is the list AddChildNodes reads,
 * so it must be filled first.
 */
using static FAST.UI.LMH.Contracts.LMH;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace EASY.UI.Wizard.ProjectService.Helper
{
	public class TreeNodeHierarchy
	{
		public int Level { get; set; }
		public TreeViewItem Node { get; set; }
		public Guid Id { get; set; }
		public Guid ParentId { get; set; }
		/// <summary>
		/// Header of the level-0 segment of the path this node came from. It keeps same-named nodes
		/// under different roots apart.
		/// </summary>
		public string RootText { get; set; }
	}
	public class TreeManager
	{
		public List<TreeNodeHierarchy> overAllNodeList;

		public void AddNodes(IEnumerable<LMHComponent> data, ref TreeView treeView1)
		{
			char[] splitter = { '.' };

			overAllNodeList = new List<TreeNodeHierarchy>();
			foreach (var component in data)
			{
				var nodeList = new List<TreeNodeHierarchy>();
				var separatedElements = component.InstancePath.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < separatedElements.Count(); i++)
				{
					var id = Guid.NewGuid();
					var parent = i == 0 ? null : nodeList.First(n => n.Level == i - 1);
					var rootParent = i == 0 ? null : nodeList.First(n => n.Level == 0);
					var node = new TreeViewItem()
					{
						Header = separatedElements[i],
						Tag = id,
					};
					nodeList.Add(new TreeNodeHierarchy { Level = i, Node = node, Id = id, ParentId = parent != null ? parent.Id : Guid.Empty, RootText = rootParent!=null? rootParent.RootText: separatedElements[i] });
				}
				if (!overAllNodeList.Any())
					overAllNodeList.AddRange(nodeList);
				else
				{
					// sorting the List will ensure that node hierarchy will be maintained
					nodeList = nodeList.OrderBy(x => x.Level).ToList();
					for (int i = 0; i < nodeList.Count; i++)
					{
						var matchingNode = overAllNodeList.FirstOrDefault(n =>
						n.Node.Header.ToString() == nodeList[i].Node.Header.ToString()&&
						n.Level == nodeList[i].Level &&
						n.RootText == nodeList[i].RootText &&
						n.ParentId == nodeList[i].ParentId);
						// Example: after "A.B.C", adding "A.B.D" matches A and B, so D's ParentId
						// becomes the existing B's Id and only D is added, giving A > B > {C, D}.
						// A match on the last segment adds nothing.
						if (matchingNode != null && i + 1 < nodeList.Count)
						{
							nodeList[i + 1].ParentId = matchingNode.Id;
						}
						else if (matchingNode == null)
						{
							overAllNodeList.Add(nodeList[i]);
						}
					}
				}
			}
			foreach (var node in overAllNodeList.Where(x => x.Level == 0))
			{
				treeView1.Items.Add(AddChildNodes(node));
			}
		}

		private TreeViewItem AddChildNodes(TreeNodeHierarchy node)
		{
			var newNode = node.Node;
			foreach (var childNode in overAllNodeList.Where(n => n.ParentId == node.Id))
			{
				newNode.Items.Add(AddChildNodes(childNode));
			}
			return newNode;
		}
	}
}
