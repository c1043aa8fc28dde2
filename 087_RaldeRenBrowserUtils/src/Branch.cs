/*
 * Models a tree of named nodes, each holding a parent link, child nodes and item entries, plus
 * three comparers that order nodes by Name and items by Alias or DisplayName. Branches and Items
 * hand out array copies, so callers build the tree by adding to the public list fields directly.
 * Child lookup matches on name alone.
 */
using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;

namespace RaldeRen.Browser.Utils
{
    public class Branch : IBranch, ICloneable
    {
        Branch _parent;
        string _sName;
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
            get { return _sName; }
        }

        public string NodeID { get; set; }

        public string FullName { get; set; }

        public IBranch[] Branches { get { return _subBranches.ToArray(); } }

        public ItemInfo[] Items { get { return _itemInfos.ToArray(); } }

        public bool ContainsSubBranch(Branch branch)
        {
            // The loop casts each stored IBranch to Branch, so a child of any other IBranch type
            // throws InvalidCastException here.
            foreach (Branch b in _subBranches)
            {
                // String == is ordinal and case-sensitive, so "Tags" and "tags" count as different
                // children; the first child with an equal name wins.
                if (branch._sName == b._sName)
                {
                    return true;
                }
            }
            return false;
        }
        public Branch GetSubBranch(Branch branch)
        {
            foreach (Branch b in _subBranches)
            {
                if (branch._sName == b._sName)
                {
                    return b;
                }
            }
            return null;

        }
        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the clone gets new lists holding the same ItemInfo and child references,
        /// so changing a shared child shows in both trees.
        /// </summary>
        public object Clone()
        {
            Branch cln = new Branch(Parent, Name);
            cln.NodeID = NodeID;
            cln.FullName = FullName;
            cln._itemInfos.AddRange(this._itemInfos);
            cln._subBranches.AddRange(this._subBranches);
            return cln;
        }

        #endregion
    }

    public class BranchComparer : IComparer<IBranch>
    {
        #region IComparer<IBranch> Members

        public int Compare(IBranch x, IBranch y)
        {
            // string.CompareTo uses the current culture, so the order can differ between machines.
            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
    public class ItemInfoComparer : IComparer<ItemInfo>
    {
        #region IComparer<ItemInfo> Members

        public int Compare(ItemInfo x, ItemInfo y)
        {
            return x.Alias.CompareTo(y.Alias);
        }

        #endregion
    }

    public class ItemInfoDisplayNameComparer : IComparer<ItemInfo>
    {
        #region IComparer<ItemInfo> Members

        public int Compare(ItemInfo x, ItemInfo y)
        {
            return x.DisplayName.CompareTo(y.DisplayName);
        }

        #endregion
    }

}
