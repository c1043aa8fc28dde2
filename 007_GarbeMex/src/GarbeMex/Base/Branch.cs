/*
 * Models one node of a browse tree, holding a name, a parent link, child branches and item
 * entries, with NodeID and FullName set by callers. Children are looked up by name only. Clone
 * builds new lists holding the same child branch and item entries, so the children themselves are
 * not copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveLor.Browser.Shared;

namespace GarbeMex.Base
{
	public class Branch : IBranch, ICloneable
	{
		private Branch _parent;
		private string _sName;

		public List<IBranch> _subBranches = new List<IBranch>();
		public List<ItemInfo> _itemInfos = new List<ItemInfo>();

		public Branch(Branch parent, string sName)
		{
			_parent = parent;
			_sName = sName;
		}

		public Branch Parent
		{
			get { return _parent; }
		}

		public string Name
		{
			get
			{
				return _sName;
			}
		}

		public string NodeID { get; set; }
		public string FullName { get; set; }

		public IBranch[] Branches
		{
			get { return _subBranches.ToArray(); }
		}

		public ItemInfo[] Items
		{
			get { return _itemInfos.ToArray(); }
		}

		public bool ContainsSubBranch(Branch branch)
		{
			// Each entry is cast to Branch, so the list must hold only Branch objects. Only names
			// are compared, so the first child with a matching name counts as a match.
			foreach (Branch br in _subBranches)
			{
				if (branch._sName == br._sName)
					return true;
			}
			return false;
		}

		public Branch GetSubBranch(Branch branch)
		{
			foreach (Branch br in _subBranches)
			{
				if (branch._sName == br._sName)
					return br;
			}
			return null;
		}

		#region ICloneable Member

		public object Clone()
		{
			Branch ret = new Branch(Parent, Name);
			ret.NodeID = NodeID;
			ret.FullName = FullName;
			ret._itemInfos.AddRange(_itemInfos);
			ret._subBranches.AddRange(_subBranches);
			return ret;
		}

		#endregion
	}
}
