/*
 * Reshapes the result of a parse: arrays and multi-dimensional arrays are expanded into one entry
 * per index, structure definitions get their array members expanded and their byte offsets
 * computed, and, when SplitStructure is set, structure-typed items are replaced by branches that
 * list their members. ModifyParseResult drives this by loading the item-ID map, the root branch
 * and the structure list from the event args into static fields. It then runs the split passes
 * over that shared state in a fixed order, sorts the tree and writes the results back. Filter,
 * FilterItems, FilterCondition and Case decide which items survive, and Tasks decides which
 * top-level branches survive. GetMultiDimIndex turns a "min-max;min-max" range text into the index
 * suffixes that the matrix passes append.
 */
using System;
using System.Collections.Generic;
using MelveLor.Browser.Shared;
using MelveLor.Development;
using System.Reflection;
using System.Text;
using MemberInfo = MelveLor.Browser.Shared.MemberInfo;

namespace GarbeMex.Base
{
    /// <summary>
    /// Only static members, so every setting and all working data are shared by all callers and all
    /// calls.
    /// </summary>
    public class BrowserHelper
    {
        public static BrowserInitInfo InitInfo;

        /// <summary>
        /// Arrays will be split into single vars
        /// </summary>
        public static bool SplitArray = false;
        /// <summary>
        /// Structures will be split into members
        /// </summary>
        public static bool SplitStructure = false;
        /// <summary>
        /// Items will be filtered by name
        /// </summary>
        public static bool FilterItems = false;
        /// <summary>
        /// Nodes will be filtered by name
        /// </summary>
        public static bool FilterNodes = false;
        /// <summary>
        /// Struct members will be filtered by name
        /// </summary>
        public static bool FilterStructMembers = false;
        /// <summary>
        /// Struct nodes will be filtered by name
        /// </summary>
        public static bool FilterStructNodes = false;
        /// <summary>
        /// Struct types will be filtered by name
        /// </summary>
        public static bool FilterStructTypes = false;
        /// <summary>
        /// Filter will be case sensitive
        /// </summary>
        public static bool Case = false;
        /// <summary>
        /// Names of top-level branches to keep in SplitArrays and SplitStructures; when empty,
        /// every top-level branch is processed.
        /// </summary>
        public static List<String> Tasks = new List<string>();
        /// <summary>
        /// One or more substrings separated by ';'. An item is kept when any segment occurs in its
        /// alias, then FilterCondition decides whether a match keeps or drops it. An empty segment,
        /// for example after a trailing ';', matches every alias, because Contains with an empty
        /// string is true.
        /// </summary>
        public static string Filter = "";
        /// <summary>
        /// If true, only items which do not match the filter will be shown.
        /// If false, only items which match the filter will be shown.
        /// </summary>
        public static bool FilterCondition = false;
        /// <summary>
        /// When false, expanded Bit array members become Reserved, and arrays with a non-zero
        /// FieldsOffset are not split by SplitMember.
        /// </summary>
        public static bool IsSymbolic = true;
        /// <summary>
        /// Map from alias to ItemID, taken from the parse result. Entries are looked up whenever an
        /// item carries UnitClassDisplay, or when a structure item does so (operandID).
        /// </summary>
        private static Dictionary<String, String> _itemIDs = new Dictionary<string, string>();
        /// <summary>
        /// Working copy of the tree. Every pass reads and replaces its lists, so it is only valid
        /// during a ModifyParseResult call.
        /// </summary>
        private static Branch _rootBranch;
        /// <summary>
        /// Working structure list. SplitMultipleStructMembers and SplitStructArrays each replace
        /// it, and SplitStructToBranch and GetMemberOffset look structures up in it by name.
        /// </summary>
        private static List<StructureInfo> _structures = new List<StructureInfo>();


        /// <summary>
        /// Resolves a text by key from the GarbeMex.Resources.Texts resource of this assembly
        /// through CText.
        /// </summary>
        public static string GetText(string text)
        {
            return CText.GetText(Assembly.GetExecutingAssembly(), "GarbeMex.Resources.Texts", text);
        }

        /// <summary>
        /// Same lookup as GetText, with parameters passed on to CText. It is used here to build the
        /// array-error log messages.
        /// </summary>
        public static string GetTextParams(string text, params object[] parameters)
        {
            return CText.GetTextParams(Assembly.GetExecutingAssembly(), "GarbeMex.Resources.Texts", text, parameters);
        }

        /// <summary>
        /// Splits multi dimensional Arrs + Structs into their members
        /// </summary>
        /// <param name="args"></param>
        public static ParseFinishedEventArgs ModifyParseResult(ParseFinishedEventArgs args)
        {
			// The passes below read and replace only these static fields, so they must be loaded
			// from the args before any pass runs.
			_itemIDs = args.ItemIDs;
			_rootBranch = args.RootBranch;
			_structures = args.Structures;

            // Member matrices are expanded first, while OrderByOffset is still set on the
            // structures, because SplitStructArrays clears that flag after using it.
            SplitMultipleStructMembers();
            // Matrix items are expanded before SplitArrays, which only looks at FieldSize and
            // FieldsOffset, so each matrix element is already a single item by then.
            SplitMultipleItems();
            // Works on _structures only. SplitStructures depends on it having run, because struct
            // branches are built from the expanded member lists.
            SplitStructArrays();
            SplitArrays();
            // Structure items are turned into branches only after the arrays have been split.
            // Without this flag, structure items stay as single items in their branches.
            if (SplitStructure)
            {
                SplitStructures();
            }

            // Sorting runs last, because MergeBranches and the split passes append in encounter
            // order.
            SortBranch(_rootBranch);

		    // Several passes replace the lists instead of editing them in place, for example
		    // _structures becomes a new list, so the args must receive the new references.
		    args.ItemIDs = _itemIDs;
		    args.RootBranch = _rootBranch;
		    args.Structures = _structures;
            return args;
        }

        /// <summary>
        /// checks if filter is matching the alias
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private static bool IsMatch(string alias, string filter)
        {
            // Returns true as soon as one segment is found. With Case false both sides are
            // upper-cased, so a filter of "motor;pump" matches an alias such as "Main.MOTOR1".
            var filters = filter.Split(';');
            bool res = false;
            foreach (var f in filters)
            {
                if (Case)
                {
                    if (alias.Contains(f))
                    {
                        res = true;
                        break;
                    }
                }
                else
                {
                    if (alias.ToUpper().Contains(f.ToUpper()))
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Rebuilds the root branch. Non-structure items stay as root items after the name filter.
        /// Each structure item, or each element of a structure array, becomes a sub-branch of its
        /// members. Task branches are rebuilt recursively, and all sub-branches with the same name
        /// are merged at the end.
        /// </summary>
        private static void SplitStructures()
        {
            var branches = new List<Branch>();
            var items = new List<ItemInfo>();

            //add items from root branch
            foreach (var item in _rootBranch._itemInfos)
            {
                bool operandID = false;

                // operandID marks a structure whose member ItemIDs must come from _itemIDs instead
                // of being built by appending to the parent's ItemID.
                if (item.DataType == EvbevioDataTypes.Structure)
                {
                    if (item.UnitClassDisplay != null)
                    {
                        operandID = true;
                    }

                    // FieldSize 0 means a single structure. Otherwise FieldSize elements are
                    // produced, starting at index FieldsOffset.
                    if(item.FieldSize == 0)
                    {
                        // not in an array
                        var sBranch = SplitStructToBranch(item, operandID);

                        // Branches with neither items nor sub-branches, for example when the
                        // filter removed every member, are dropped.
                        if (sBranch._itemInfos.Count > 0 || sBranch._subBranches.Count > 0)
                        {
                            branches.Add(sBranch);
                        }
                    }
                    else
                    {
                        // in an array
                        for (int i = item.FieldsOffset; i < (item.FieldsOffset + item.FieldSize); i++)
                        {
                            // Example: alias "Axis" with FieldsOffset 1 and FieldSize 2 yields
                            // "Axis[1]" and "Axis[2]", each expanded into its own branch named
                            // after its DisplayName with the index.
                            ItemInfo it = new ItemInfo();
                            it.AccessPath = item.AccessPath;
                            it.AccessRight = item.AccessRight;
                            it.Alias = item.Alias + "[" + i.ToString() + "]";
                            it.Comment = item.Comment;
                            it.DataType = item.DataType;
                            it.DisplayName = item.DisplayName + "[" + i.ToString() + "]";
                            if (operandID)
                            {
                                // The Dictionary indexer throws KeyNotFoundException if the
                                // indexed alias is not in _itemIDs.
                                it.ItemID = _itemIDs[it.Alias];
                            }
                            else
                            {
                                it.ItemID = item.ItemID + "[" + i.ToString() + "]";
                            }
                            
                            it.StructureName = item.StructureName;
                            it.Text = item.Text;

                            var sBranch = SplitStructToBranch(it, operandID);

                            if (sBranch._itemInfos.Count > 0 || sBranch._subBranches.Count > 0)
                            {
                                branches.Add(sBranch);
                            }
                        }
                    }
                }
                else
                {
                    // The comparison with FieldCondition inverts the filter: with FilterCondition
                    // false only matches are kept, and with true only non-matches are kept.
                    if (FilterItems)
                    {
                        //filter items
                        if (IsMatch(item.Alias, Filter) != FilterCondition)
                        {
                            items.Add(item);
                        }
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
            }

            // Branches whose names are not in a non-empty Tasks list are left out of the new root
            // entirely.
            if (Tasks.Count == 0)
            {
                //no tasks in filter, so run through all tasks
                foreach (var subBranch in _rootBranch._subBranches)
                {
                    var br = SplitBranchStructures((Branch)subBranch);

                    if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                    {
                        branches.Add(br);
                    }
                }
            }
            else
            {
                //check if task is in filter, else search it
                foreach (Branch subBranch in _rootBranch._subBranches)
                {
                    if (Tasks.Contains(subBranch.Name))
                    {
                        var br = SplitBranchStructures(subBranch);

                        if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                        {
                            branches.Add(br);
                        }
                    }
                }
            }          

            // The root's items are replaced by the filtered non-structure items. The old
            // sub-branches are cleared, because the new ones were built as separate Branch
            // objects.
            _rootBranch._itemInfos = items;
            _rootBranch._subBranches.Clear();
            foreach (var br in branches)
            {
                _rootBranch._subBranches.Add(br);
            }
            // Struct branches and task branches can share a name, so they are merged into one
            // branch per name.
            _rootBranch._subBranches = MergeBranches(_rootBranch._subBranches);
        }

        /// <summary>
        /// Recursive counterpart of SplitStructures for one branch. It builds a new Branch with the
        /// same name and no parent instead of changing the input. It expands structure items into
        /// member branches, filters the other items, recurses into sub-branches, drops empty
        /// results and merges sub-branches that share a name.
        /// </summary>
        private static Branch SplitBranchStructures(Branch branch)
        {
            // The first constructor argument is null for every branch built here; the tree is
            // linked only through the _subBranches lists.
            var branches = new Branch(null, branch.Name);
            foreach (var item in branch._itemInfos)
            {
                bool operandID = false;
                if (item.DataType == EvbevioDataTypes.Structure)
                {
                    if (item.UnitClassDisplay != null)
                    {
                        operandID = true;
                    }

                    if (item.FieldSize == 0)
                    {
                        // not in an array
                        var sBranch = SplitStructToBranch(item, operandID);
                        if (sBranch._itemInfos.Count > 0 || sBranch._subBranches.Count > 0)
                        {
                            branches._subBranches.Add(sBranch);
                        }
                    }
                    else
                    {
                        // in an array
                        for (int i = item.FieldsOffset; i < (item.FieldsOffset + item.FieldSize); i++)
                        {
                            ItemInfo it = new ItemInfo();
                            it.AccessPath = item.AccessPath;
                            it.AccessRight = item.AccessRight;
                            it.Alias = item.Alias + "[" + i.ToString() + "]";
                            it.Comment = item.Comment;
                            it.DataType = item.DataType;
                            it.DisplayName = item.DisplayName + "[" + i.ToString() + "]";
                            if (operandID)
                            {
                                it.ItemID = _itemIDs[it.Alias];
                            }
                            else
                            {
                                it.ItemID = item.ItemID + "[" + i.ToString() + "]";
                            }

                            it.StructureName = item.StructureName;
                            it.Text = item.Text;
                            // UnitClassDisplay is copied onto each element, while operandID is
                            // passed separately to the member expansion.
                            it.UnitClassDisplay = item.UnitClassDisplay;

                            var sBranch = SplitStructToBranch(it, operandID);

                            if (sBranch._itemInfos.Count > 0 || sBranch._subBranches.Count > 0)
                            {
                                branches._subBranches.Add(sBranch);
                            }
                        }
                    }
                }
                else
                {
                    if (FilterItems)
                    {
                        // add only matching items
                        if (IsMatch(item.Alias, Filter) != FilterCondition)
                        {
                            branches._itemInfos.Add(item);
                        }
                    }
                    else
                    {
                        // add all items
                        branches._itemInfos.Add(item);
                    }

                }
            }

            // Tasks is not checked below the top level, so every nested branch is processed.
            foreach (var subBranch in branch._subBranches)
            {
                var br = SplitBranchStructures((Branch)subBranch);
                if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                {
                    branches._subBranches.Add(br);
                }
            }
            // Merging is needed because several struct items, or an item and a sub-branch, can
            // produce branches with the same DisplayName.
            branches._subBranches = MergeBranches(branches._subBranches);

            return branches;
        }

        /// <summary>
        /// Builds a branch named after the item's DisplayName that holds the members of the
        /// structure named by item.StructureName. Nested structure members become sub-branches by
        /// recursion, arrays of nested structures give one sub-branch per element, and other
        /// members become filtered items. If no structure matches, the branch comes back empty and
        /// the callers drop it.
        /// </summary>
        private static Branch SplitStructToBranch(ItemInfo item, bool operandID)
        {
            var branch = new Branch(null, item.DisplayName);
            var si = new StructureInfo();
            // Every entry with the matching name is copied, so if the name occurs more than once
            // the last match wins.
            foreach (var structure in _structures)
            {
                if (structure.Name == item.StructureName)
                {
                    var ar = new List<MemberInfo>();
                    si.Name = structure.Name;
                    foreach (var member in structure.Members)
                    {
                        ar.Add(member);
                    }
                    si.Members = ar.ToArray();
                }
            }

            // Members stays null when no structure in _structures has the item's StructureName.
            if (si.Members != null)
            {
                foreach (var member in si.Members)
                {
                    // The nested member is converted first so its alias, ItemID and array bounds
                    // are prefixed with the parent's, for example "Motor.Drive".
                    if (member.DataType == EvbevioDataTypes.Structure)
                    {
                        // structure
                        var iinfo = MemberToItemInfo(member, item.AccessPath, item.AccessRight, item.Alias, item.ItemID, operandID);

                        if (iinfo.FieldSize == 0)
                        {
                            // not in array
                            var br = SplitStructToBranch(iinfo, operandID);

                            if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                            {
                                branch._subBranches.Add(br);
                            }
                        }
                        else
                        {
                            //in array
                            for (int i = iinfo.FieldsOffset; i < (iinfo.FieldsOffset + iinfo.FieldSize); i++)
                            {
                                // Each element gets an ItemID built by appending the index to the
                                // member's ItemID, and the element is then expanded like a single
                                // structure.
                                var br = SplitStructToBranch(new ItemInfo()
                                {
                                    AccessPath = iinfo.AccessPath,
                                    AccessRight = iinfo.AccessRight,
                                    Alias = iinfo.Alias + "[" + i.ToString() + "]",
                                    Comment = iinfo.Comment,
                                    DataType = iinfo.DataType,
                                    DisplayName = iinfo.DisplayName + "[" + i.ToString() + "]",
                                    ItemID = iinfo.ItemID + "[" + i.ToString() + "]",
                                    StructureName = iinfo.StructureName,
                                    Text = iinfo.Text,
                                    UnitClassDisplay = iinfo.UnitClassDisplay
                                }, operandID);


                                if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                                {
                                    branch._subBranches.Add(br);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (FilterItems)
                        {
                            // The filter is matched against the parent alias joined with the
                            // member alias as stored, before the quote stripping that
                            // MemberToItemInfo applies.
                            if (IsMatch(item.Alias + "." + member.Alias, Filter) != FilterCondition)
                            {
                                // member iteminfo
                                var iinfo = MemberToItemInfo(member, item.AccessPath, item.AccessRight, item.Alias, item.ItemID, operandID);
                                branch._itemInfos.Add(iinfo);
                            }
                        }
                        else
                        {
                            // member iteminfo
                            var iinfo = MemberToItemInfo(member, item.AccessPath, item.AccessRight, item.Alias, item.ItemID, operandID);
                            branch._itemInfos.Add(iinfo);
                        }
                    }
                }
            }
            return branch;
        }

        /// <summary>
        /// Converts a structure member into an ItemInfo that lives under the given parent. It
        /// inherits the parent's access path and rights, prefixes the member alias with the parent
        /// alias, copies the member's array bounds, type and texts, and takes its ItemID from
        /// _itemIDs or by appending the member alias.
        /// </summary>
        private static ItemInfo MemberToItemInfo(MemberInfo member, string accessPath, AccessRights accessRights, string alias, string itemID, bool operandID)
        {
            ItemInfo item = new ItemInfo();
            item.AccessPath = accessPath;
            item.AccessRight = accessRights;
            // Example: parent alias "Motor" and member alias "\"Speed\"" give the alias
            // "Motor.Speed" and the display name "Speed".
            item.Alias = alias + "." + member.Alias.Replace("\"", string.Empty);
            item.Comment = member.Comment;
            item.DataType = member.DataType;
            item.DisplayName = member.Alias.Replace("\"", string.Empty);
            item.FieldSize = member.FieldSize;
            item.FieldsOffset = member.FieldsOffset;
            if (operandID)
            {
                // Found entries also get UnitClassDisplay set to an empty, non-null string, the
                // same marker the array passes check when choosing the _itemIDs lookup.
                if (_itemIDs.ContainsKey(alias + "." + member.Alias.Replace("\"", string.Empty)))
                {
                    item.ItemID = _itemIDs[alias + "." + member.Alias.Replace("\"", string.Empty)];
                    item.UnitClassDisplay = "";
                }
                else
                {
                    // A missing alias is only logged. The item is still returned, without an
                    // ItemID being assigned here.
                    LogMessages.CreateMessageLogEntry("Alias " + alias + "." + member.Alias.Replace("\"", string.Empty) + " not found in ItemIds", "MemberToItemInfo()");
                }
            }
            else
            {
                // Unlike the alias, the ItemID keeps the member alias with its quotes.
                item.ItemID = itemID + "." + member.Alias;
            }
            item.StructureName = member.StructureName;
            item.Text = member.Text;
            item.Reserved = member.Reserved;
            return item;
        }

        /// <summary>
        /// Splits arrays into their members. ex.: array[0..3] is splittet into array[0], array[1], array[2], array[3]
        /// </summary>
        private static void SplitArrays()
        {
            var itemlist = new List<ItemInfo>();
            var branchList = new List<Branch>();

            //add items from root branch
            foreach (var item in _rootBranch.Items)
            {
                // An array is expanded only when SplitItem allows it. Unsplit arrays stay as one
                // item with their FieldSize.
                if (item.FieldSize > 0 && SplitItem(item))
                {

                    for (int i = item.FieldsOffset; i < (item.FieldsOffset + item.FieldSize); i++)
                    {
                        ItemInfo it = new ItemInfo();
                        it.AccessPath = item.AccessPath;
                        it.AccessRight = item.AccessRight;
                        it.Alias = item.Alias + "[" + i.ToString() + "]";
                        it.Comment = item.Comment;
                        it.DataType = item.DataType;
                        it.DisplayName = item.DisplayName + "[" + i.ToString() + "]";
                        // As in the other passes, a non-null UnitClassDisplay means element
                        // ItemIDs must exist in _itemIDs. The indexer throws if one is missing.
                        if (item.UnitClassDisplay != null)
                        {
                            it.ItemID = _itemIDs[it.Alias];
                        }
                        else
                        {
                            it.ItemID = item.ItemID + "[" + i.ToString() + "]";
                        }
                        it.SpsDataType = item.SpsDataType;
                        it.StructureName = item.StructureName;
                        it.Text = item.Text;
                        it.UnitClassDisplay = item.UnitClassDisplay;

                        // For a string element, FieldSize is reused to hold the number after the
                        // first '#' in SpsDataType. int.Parse throws if that part is not numeric.
                        if (it.DataType == EvbevioDataTypes.String && it.SpsDataType != null && it.SpsDataType.Contains("#"))
                        {
                            var split = it.SpsDataType.Split('#');
                            it.FieldSize = int.Parse(split[1]);
                        }

                        itemlist.Add(it);
                    }
                }
                else
                {
                    // The same string-length rule applies to unsplit items, and it changes the
                    // original item object in place.
                    if (item.DataType == EvbevioDataTypes.String && item.SpsDataType != null && item.SpsDataType.Contains("#"))
                    {
                        var split = item.SpsDataType.Split('#');
                        item.FieldSize = int.Parse(split[1]);
                    }
                    itemlist.Add(item);
                }
            }
            // The root's item list is replaced, while the unchanged items remain the same objects.
            _rootBranch._itemInfos = itemlist;

            // Filtering by Tasks here already removes non-task top-level branches before
            // SplitStructures runs.
            if (Tasks.Count == 0)
            {
                // no new tasks, so search all tasks
                foreach (Branch subBranch in _rootBranch.Branches)
                {
                    var br = SplitBranchItems(subBranch);
                    if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                    {
                        branchList.Add(br);
                    }
                }
            }
            else
            {
                foreach (Branch subBranch in _rootBranch.Branches)
                {
                    //check if task is in filter, else search it
                    if (Tasks.Contains(subBranch.Name))
                    {
                        var br = SplitBranchItems(subBranch);
                        if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                        {
                            branchList.Add(br);
                        }
                    }
                }
            }

            // The surviving sub-branches are refilled into the existing list object rather than
            // assigning a new list.
            _rootBranch._subBranches.Clear();
            foreach (var subbranch in branchList)
            {
                _rootBranch._subBranches.Add(subbranch);
            }
        }

        /// <summary>
        /// Recursive counterpart of SplitArrays for one branch. Unlike SplitBranchStructures it
        /// changes the given branch in place and returns it. Items are expanded or have their
        /// string length set, sub-branches are processed recursively, and sub-branches left with no
        /// items and no sub-branches are removed.
        /// </summary>
        private static Branch SplitBranchItems(Branch branch)
        {
            var itemlist = new List<ItemInfo>();
            var branchList = new List<Branch>();

            foreach (var item in branch.Items)
            {
                if (item.FieldSize > 0 && SplitItem(item))
                {

                    for (int i = item.FieldsOffset; i < (item.FieldsOffset + item.FieldSize); i++)
                    {
                        ItemInfo it = new ItemInfo();
                        it.AccessPath = item.AccessPath;
                        it.AccessRight = item.AccessRight;
                        it.Alias = item.Alias + "[" + i.ToString() + "]";
                        it.Comment = item.Comment;
                        it.DataType = item.DataType;
                        it.DisplayName = item.DisplayName + "[" + i.ToString() + "]";
                        if (item.UnitClassDisplay != null)
                        {
                            it.ItemID = _itemIDs[it.Alias];
                        }
                        else
                        {
                            it.ItemID = item.ItemID + "[" + i.ToString() + "]";
                        }
                        it.SpsDataType = item.SpsDataType;
                        it.StructureName = item.StructureName;
                        it.Text = item.Text;
                        it.UnitClassDisplay = item.UnitClassDisplay;

                        if (it.DataType == EvbevioDataTypes.String && it.SpsDataType != null && it.SpsDataType.Contains("#"))
                        {
                            var split = it.SpsDataType.Split('#');
                            it.FieldSize = int.Parse(split[1]);
                        }
                        itemlist.Add(it);
                    }
                }
                else
                {
                    if (item.DataType == EvbevioDataTypes.String && item.SpsDataType != null && item.SpsDataType.Contains("#"))
                    {
                        var split = item.SpsDataType.Split('#');
                        item.FieldSize = int.Parse(split[1]);
                    }
                    itemlist.Add(item);
                }
            }
            branch._itemInfos = itemlist;

            // Each child branch is processed before the parent's sub-branch list is cleared, so
            // the returned children, which are the same objects, can be added back.
            foreach (var subBranch in branch._subBranches)
            {
                var br = SplitBranchItems((Branch)subBranch);
                if (br._itemInfos.Count > 0 || br._subBranches.Count > 0)
                {
                    branchList.Add(br);
                }
            }


            //clear the subbranch list and add new values
            branch._subBranches.Clear();
            foreach (var subbranch in branchList)
            {
                branch._subBranches.Add(subbranch);
            }
            return branch;
        }

        /// <summary>
        /// Decides whether an array item is expanded. This happens always when SplitArray is set,
        /// whenever the array does not start at index 0, and for strings with no Reserved data.
        /// Example: an Int array with FieldsOffset 0 stays whole when SplitArray is false, but with
        /// FieldsOffset 1 it is split.
        /// </summary>
        private static bool SplitItem(ItemInfo item)
        {
            if (SplitArray || item.FieldsOffset != 0)
            {
                return true;
            }
            else if(item.DataType == EvbevioDataTypes.String && item.Reserved == null)
            {
                return true;
            }
                
            return false;
        }

        /// <summary>
        /// Splits Struct Arrays into their members
        /// </summary>
        private static void SplitStructArrays()
        {
            // Expands array members inside every structure definition into one member per index.
            // It computes byte and bit offsets for structures flagged with OrderByOffset, records
            // string lengths in FieldSize, and otherwise numbers members by position. The
            // StructureInfo objects are reused and changed in place, then collected into a new
            // list.
            var siList = new List<StructureInfo>();

            foreach (var si in _structures)
            {
                var memInfolist = new List<MemberInfo>();
                foreach (var member in si.Members)
                {
                    // SplitMember decides whether the member is expanded. Unexpanded members are
                    // kept as the same objects.
                    if (member.FieldSize > 0 && SplitMember(member))
                    {
                        for (int i = member.FieldsOffset; i < (member.FieldsOffset + member.FieldSize); i++)
                        {
                            MemberInfo mInfo = new MemberInfo();
                            // A '#' in the alias separates a suffix that must stay last, so the
                            // index is inserted before it: "Name#DATE" becomes "Name[2]#DATE".
                            if (member.Alias.Contains("#"))
                            {
                                var split = member.Alias.Split('#');
                                mInfo.Alias = split[0] + "["+ i.ToString() + "]#" + split[1];
                            }
                            else if(member.DataType == EvbevioDataTypes.String && si.OrderByOffset.HasValue && !member.SpsDataType.Contains("#"))
                            {
                                // For offset-ordered structures, string elements get the
                                // SpsDataType appended after '#' so it stays available in the
                                // alias.
                                mInfo.Alias = member.Alias + "[" + i.ToString() + "]#" + member.SpsDataType.Replace("#", string.Empty);
                            }
                            else
                            {
                                mInfo.Alias = member.Alias + "[" + i.ToString() + "]";
							}

							mInfo.Comment = member.Comment;
                            
                            // Bit arrays are typed Reserved when IsSymbolic is false, and kept as
                            // Bit otherwise.
                            if (member.DataType != EvbevioDataTypes.Bit)
                            {
                                mInfo.DataType = member.DataType;
                            }
                            else if (IsSymbolic == false)
                            {
                                mInfo.DataType = EvbevioDataTypes.Reserved;
                            }
                            else
                            {
                                mInfo.DataType = EvbevioDataTypes.Bit;
                            }

                            // MemberID gets the same index suffix as the alias, so IDs stay unique
                            // per element.
                            mInfo.MemberID = member.MemberID + "[" + i.ToString() + "]";
                            mInfo.SpsDataType = member.SpsDataType;
                            mInfo.StructureName = member.StructureName;
                            mInfo.Text = member.Text;

							if(si.OrderByOffset.HasValue) 
							{
								// Passing the element index i lets GetMemberOffset compute its
								// distance from FieldsOffset.
								var offset = GetMemberOffset(member, i);
								mInfo.Offset = offset.Key;
								mInfo.BitNumber = offset.Value;
							}

							// Same length rule as for items: FieldSize of a string element becomes
							// the number after the first '#' in its SpsDataType.
							if (mInfo.DataType == EvbevioDataTypes.String && mInfo.SpsDataType != null && mInfo.SpsDataType.Contains("#"))
                            {
                                var split = mInfo.SpsDataType.Split('#');
                                mInfo.FieldSize = int.Parse(split[1]);
                            }

                            memInfolist.Add(mInfo);
                        }
                    }
                    else
                    {
                        if (member.DataType == EvbevioDataTypes.String)
                        {
                            // Unsplit strings in offset-ordered structures also get "#" and the
                            // SpsDataType appended to their alias, unless the alias already has a
                            // '#'.
                            if (si.OrderByOffset.HasValue && !member.Alias.Contains("#") && !string.IsNullOrEmpty(member.SpsDataType))
                            {
                                member.Alias = member.Alias + "#" + member.SpsDataType.Replace("#", string.Empty);
							}
                            if (member.SpsDataType != null && member.SpsDataType.Contains("#"))
                            {
                                //String[80] -> add Info with Size, to PLC Datatype
                                var split = member.SpsDataType.Split('#');
                                // The length check avoids an index error when SpsDataType contains
                                // no '#'.
                                if(split.Length > 1)
                                {
                                    member.FieldSize = int.Parse(split[1]);
                                }
                            }

                        }
                        memInfolist.Add(member);
                    }
                }
				// Newly created items can't have the same Offset as their "parent" item
				if(!si.OrderByOffset.HasValue)
				{
					// For structures without OrderByOffset, every member's Offset is rewritten to
					// its list position 0, 1, 2 and so on, in the expanded order.
					for (int i = 0; i < memInfolist.Count; i++)
					{
						memInfolist[i].Offset = i;
					}
				}

                si.Members = memInfolist.ToArray();
				// This is set for the OrderBy() method and doesn't need to be passed further on
				si.OrderByOffset = null;
				// OrderByOffset was cleared just above, so any later offset computation treats
				// this structure as unordered.
				siList.Add(si);
            }

            _structures = siList;
        }

		/// <summary>
		/// Returns the byte offset and bit number of the element at index i of an array member. The
		/// element's distance from FieldsOffset is multiplied by the element size of the data type
		/// and added to member.Offset. Bits advance through bytes eight at a time. Types not listed
		/// give offset 0 and bit 0.
		/// </summary>
		private static KeyValuePair<int, int> GetMemberOffset(MemberInfo member, int i)
		{
			// Difference between direct child item and actual item (child item could be within other structs or structs can have multiple layers)
			int offsetDif = i - member.FieldsOffset;
			int offset = 0;
			int bitNumber = 0;

			switch (member.DataType)
			{
				case EvbevioDataTypes.Bit:
				case EvbevioDataTypes.Reserved:
					// Multiplying by 0.125 and truncating divides by 8. Example: Offset 10,
					// BitNumber 6 and distance 3 give 9 bits, so the byte offset is 11 and the bit
					// number is 1. BitNumber must have a value here, because .Value is used below.
					offset = member.Offset + (int)((member.BitNumber + offsetDif) * 0.125);
					Math.DivRem(member.BitNumber.Value + offsetDif, 8, out bitNumber);
					break;
				case EvbevioDataTypes.DateAndTimeOfDay:
					// The element size is read from the alias part after '#'. DATE uses 2 bytes,
					// DATE_AND_TIME 8 bytes and anything else 4 bytes. The alias must contain '#',
					// or indexing [1] throws.
					switch (member.Alias.Split('#')[1].ToUpper())
					{
						case "DATE":
							offset = member.Offset + (2 * offsetDif);
							break;
						case "DATE_AND_TIME":
							offset = member.Offset + (8 * offsetDif);
							break;
						default:
							offset = member.Offset + (4 * offsetDif);
							break;
					}
					break;
				case EvbevioDataTypes.USInt:
				case EvbevioDataTypes.SInt:
					// Sizes per element as coded: USInt and SInt use 1 byte, UInt and Int 2,
					// UDInt, DInt and DWord 4, and LInt 8.
					offset = member.Offset + (offsetDif);
					break;

				case EvbevioDataTypes.UInt:
				case EvbevioDataTypes.Int:
					offset = member.Offset + (2 * offsetDif);
					break;
				case EvbevioDataTypes.UDInt:
				case EvbevioDataTypes.DInt:
				case EvbevioDataTypes.DWord:
					offset = member.Offset + (4 * offsetDif);
					break;
				case EvbevioDataTypes.LInt:
					offset = member.Offset + (8 * offsetDif);
					break;
				case EvbevioDataTypes.String:
					// add 2 for the length, extrafill if the length is an odd number
					var length = int.Parse(member.SpsDataType.Split('#')[1]) + 2;
					// Example: a length of 81 gives 83 and then the even 84 bytes per element, so
					// element distance 2 lands 168 bytes after member.Offset. A length of 80 gives
					// 82 bytes.
					offset = member.Offset + ((length + (length % 2)) * offsetDif);
					break;
				case EvbevioDataTypes.Structure:
					// The element size of a nested structure is its Reserved value cast to int. If
					// no structure has that name, the offset stays 0.
					var stru = _structures.Find(m => m.Name == member.StructureName);
					if (stru != null)
					{
						offset = member.Offset + ((int)stru.Reserved * offsetDif);
					}
					break;
				default:
					break;
			}

			return new KeyValuePair<int, int>(offset, bitNumber);
		}

		/// <summary>
		/// Member counterpart of SplitItem. A non-zero FieldsOffset splits only when IsSymbolic is
		/// true. Strings without Reserved data are always split.
		/// </summary>
		private static bool SplitMember(MemberInfo member)
        {
            if (SplitArray)
            {
                return true;
            }
            else if(member.FieldsOffset != 0)
            {
				// When we have a struct that contains another struct in an attribute, while SplitStructure is on,
				// when we try to get info about that child item we will get one where FieldsOffset > 0, but IsSymbolic == false and so we don't get any info
				if(IsSymbolic)
				{
					return true;
				}
				else
				{
					return false;
				}
            }
            else if(member.DataType == EvbevioDataTypes.String && member.Reserved == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expands items whose Reserved holds a ReservedInfo with MatrixInfo into one item per
        /// index combination. This is done on the root and, through SplitMultipleBranchItems, in
        /// every sub-branch. Any exception is logged and swallowed, so ModifyParseResult continues
        /// with whatever state had been reached.
        /// </summary>
        private static void SplitMultipleItems()
        {
            var itemlist = new List<ItemInfo>();
            var branches = new List<Branch>();

            try
            {
                //add items from root branch
                foreach (var item in _rootBranch.Items)
                {
                    //ex: a[1..2;3..6] -> a[1,3],a[2,3],a[1,4],a[2,4],...a[2,6]
                    var res = item.Reserved as ReservedInfo;
                    if (res != null && res.MatrixInfo != null)
                    {
                        // Each suffix looks like "[1,3]" and is appended to the alias, the display
                        // name and, when no lookup is needed, the ItemID. If the range text cannot
                        // be parsed the list is empty and the item disappears.
                        var items = GetMultiDimIndex(res.MatrixInfo);

                        foreach (var dm in items)
                        {
                            ItemInfo it = new ItemInfo();
                            it.AccessPath = item.AccessPath;
                            it.AccessRight = item.AccessRight;
                            it.Alias = item.Alias + dm;
                            it.Comment = item.Comment;
                            it.DataType = item.DataType;
                            it.DisplayName = item.DisplayName + dm;
                            if (item.UnitClassDisplay != null)
                            {
                                it.ItemID = _itemIDs[it.Alias];
                            }
                            else
                            {
                                it.ItemID = item.ItemID + dm;
                            }
                            it.SpsDataType = item.SpsDataType;
                            it.StructureName = item.StructureName;
                            it.Text = item.Text;
                            it.UnitClassDisplay = item.UnitClassDisplay;

                            itemlist.Add(it);
                        }
                    }
                    else
                    {
                        itemlist.Add(item);
                    }
                }

                // The root items are replaced before the sub-branches are processed, so a failure
                // below leaves new root items with the old sub-branches.
                _rootBranch._itemInfos = itemlist;

                //run through subbranches
                foreach (var subBranch in _rootBranch.Branches)
                {
                    // Unlike the other passes, no branch is dropped here, even an empty one, and
                    // Tasks is not applied.
                    var br = SplitMultipleBranchItems((Branch)subBranch);
                    branches.Add(br);
                }

                _rootBranch._subBranches.Clear();
                foreach (var subbranch in branches)
                {
                    _rootBranch._subBranches.Add(subbranch);
                }
            }
            catch (Exception e)
            {
                // The call site name passed to the log is "XmlParser.Parse()", not this method's
                // name.
                LogMessages.CreateErrorLogEntry(e, "XmlParser.Parse()", e.Message + ": " + e.GetType()?.ToString());
            }
        }

        /// <summary>
        /// Recursive counterpart of SplitMultipleItems for one branch. It changes the branch in
        /// place, logs items whose matrix text yields no indices, which removes them, and keeps
        /// every sub-branch.
        /// </summary>
        private static Branch SplitMultipleBranchItems(Branch branch)
        {
            var itemlist = new List<ItemInfo>();
            var branches = new List<Branch>();

            //run through all items in branch
            foreach (var item in branch.Items)
            {
                //ex: a[1..2;3..6] -> a[1,3],a[2,3],a[1,4],a[2,4],...a[2,6]

                var res = item.Reserved as ReservedInfo;
                if (res != null && res.MatrixInfo != null)
                {
                    var items = GetMultiDimIndex(res.MatrixInfo);
                    if (items.Count == 0)
                        LogMessages.CreateMessageLogEntry(GetTextParams("ArrayErrorItem", item.Alias), "BrowserHelper.SplitMultipleBranchItems()");
                    foreach (var dm in items)
                    {
                        ItemInfo it = new ItemInfo();
                        it.AccessPath = item.AccessPath;
                        it.AccessRight = item.AccessRight;
                        it.Alias = item.Alias + dm;
                        it.Comment = item.Comment;
                        it.DataType = item.DataType;
                        it.DisplayName = item.DisplayName + dm;
                        if (item.UnitClassDisplay != null)
                        {
                            it.ItemID = _itemIDs[it.Alias];
                        }
                        else
                        {
                            it.ItemID = item.ItemID + dm;
                        }
                        it.SpsDataType = item.SpsDataType;
                        it.StructureName = item.StructureName;
                        // Expanded elements keep the Reserved data, and with it the MatrixInfo, of
                        // their source item.
                        it.Reserved = item.Reserved;
                        it.Text = item.Text;
                        it.UnitClassDisplay = item.UnitClassDisplay;

                        itemlist.Add(it);
                    }
                }
                else
                {
                    itemlist.Add(item);
                }
            }
            // The branch's item list is replaced by the expanded list before the sub-branches are
            // handled.
            branch._itemInfos = itemlist;


            //run through all subbranches
            foreach (var subBranch in branch._subBranches)
            {
                // Children are rebuilt depth-first and added back in their original order.
                var br = SplitMultipleBranchItems((Branch)subBranch);
                branches.Add(br);
            }

            //clear the subbranch list and add new values
            branch._subBranches.Clear();
            foreach (var subbranch in branches)
            {
                branch._subBranches.Add(subbranch);
            }
            return branch;
        }

        /// <summary>
        /// Splits structures with multidim members
        /// </summary>
        private static void SplitMultipleStructMembers()
        {
            // Expands structure members whose Reserved holds a MatrixInfo into one member per
            // index combination. When OrderByOffset is set, element offsets come from
            // GetMemberOffset; otherwise every member is renumbered by position. Each structure
            // gets a new StructureInfo, but unexpanded members stay the same objects, so their
            // Offset is changed in place.
            var strucInfolist = new List<StructureInfo>();

            foreach (var item in _structures)
            {
                var structInfo = new StructureInfo();

                var memInfolist = new List<MemberInfo>();
                foreach (var member in item.Members)
                {
                    var res = member.Reserved as ReservedInfo;
                    if (res != null && res.MatrixInfo != null)
                    {
                        var memInfolist2 = new List<MemberInfo>();

                        var items = GetMultiDimIndex(res.MatrixInfo);
                        int counter = 0;

                        // An empty index list means the range text could not be parsed. The member
                        // is logged and dropped.
                        if (items.Count == 0)
                            LogMessages.CreateMessageLogEntry(GetTextParams("ArrayErrorMember", item.Name + "." + member.Alias), "BrowserHelper.SplitMultipleStructMembers()");

                        foreach (var dm in items)
                        {
                            MemberInfo memInfo = new MemberInfo();

                            // As in SplitStructArrays, the index suffix goes before a '#' suffix:
                            // "Val#DATE" with "[1,2]" becomes "Val[1,2]#DATE".
                            if (member.Alias.Contains("#"))
                            {
                                var split = member.Alias.Split('#');
                                memInfo.Alias = split[0] + dm + "#" + split[1];
                            }
                            else
                            {
                                memInfo.Alias = member.Alias + dm;
                            }

                            memInfo.Comment = member.Comment;
                            memInfo.DataType = member.DataType;
                            memInfo.MemberID = member.MemberID + dm;
                            memInfo.SpsDataType = member.SpsDataType;
                            memInfo.StructureName = member.StructureName;
                            memInfo.Reserved = member.Reserved;
                            memInfo.Text = member.Text;

							if (item.OrderByOffset.HasValue)
							{
								// counter starts at 0, not at FieldsOffset, so FieldsOffset is
								// added to make the element distance computed in GetMemberOffset
								// equal to counter.
								var offset = GetMemberOffset(member, member.FieldsOffset + counter);
								memInfo.Offset = offset.Key;
								memInfo.BitNumber = offset.Value;
							}

							memInfolist2.Add(memInfo);
                            counter++;
                        }
                        // Expanded members take the place of the original member, in the order of
                        // the index list.
                        memInfolist.AddRange(memInfolist2);
                    }
                    else
                    {
                        memInfolist.Add(member);
                    }
                }

                structInfo.Name = item.Name;
				// OrderByOffset is carried over so that SplitStructArrays can still use it for
				// this structure.
				structInfo.OrderByOffset = item.OrderByOffset;
                structInfo.Reserved = item.Reserved;

				// Newly created items can't have the same Offset as their "parent" item
				if(!item.OrderByOffset.HasValue)
				{
					// Example: a structure whose single member expands into four members gets
					// offsets 0 to 3 in list order.
					for (int i = 0; i < memInfolist.Count; i++)
					{
						memInfolist[i].Offset = i;
					}
				}

				structInfo.Members = memInfolist.ToArray();
                strucInfolist.Add(structInfo);
            }

            // The replaced list is what SplitStructArrays iterates next.
            _structures = strucInfolist;
        }

        #region stringsort

        /// <summary>
        /// Sorts items and sub-branches at every level, depth-first, using the item and branch
        /// comparers.
        /// </summary>
        private static void SortBranch(Branch branch)
        {
            var iic = new ItemInfoComparer();
            var bc = new BranchComparer();
            branch._itemInfos.Sort(iic);
            branch._subBranches.Sort(bc);
            foreach (var sbranch in branch._subBranches)
            {
                SortBranch((Branch)sbranch);
            }
        }
        #endregion

        /// <summary>
        /// Merges the subbranches, which are split in above <see cref="SplitBranchStructures"/>
        /// </summary>
        /// <param name="branches"></param>
        /// <returns></returns>
        private static List<IBranch> MergeBranches(List<IBranch> branches)
        {
            // Returns one branch per name, in order of first appearance. The first branch with a
            // name takes over the items and sub-branches of every later branch with that name, and
            // is changed in place. Example: [A, B, A] becomes [A, B], where A holds both item
            // lists.
            List<IBranch> newBranches = new List<IBranch>();
            List<String> names = new List<string>();
            for (int i = 0; i < branches.Count; i++)
            {
                Branch sb = (Branch)branches[i];
                bool merged = false;
                // The inner loop covers only later positions. Items and sub-branches of same-named
                // branches are appended to the first one, and the later duplicates are skipped by
                // the names check. The collected sub-branches are merged once after the loop.
                for (int j = i; j < branches.Count; j++)
                {
                    Branch tb = (Branch)branches[j];
                    if (i != j)
                    {
                        if (sb.Name == tb.Name)
                        {
                            // The names check prevents a later duplicate, when reached as sb, from
                            // merging again; by then its name was recorded by the first
                            // occurrence.
                            if (!names.Contains(tb.Name))
                            {
                                sb._itemInfos.AddRange(tb._itemInfos);
                                sb._subBranches.AddRange(tb._subBranches);
                                merged = true;
                            }
                        }
                    }
                }
                if (merged)
                {
                    // The appended sub-branches can repeat names of existing ones, so the merged
                    // branch's children are merged in turn.
                    sb._subBranches = MergeBranches(sb._subBranches);
                }
                // Only the first branch with each name is kept. Later ones were already absorbed
                // above.
                if (!names.Contains(sb.Name))
                {
                    newBranches.Add(sb);
                    names.Add(sb.Name);
                }
            }
            return newBranches;
        }

        #region Converting

        /// <summary>
        /// splits the array into the items
        /// </summary>
        /// <param name="arrDim"></param>
        /// <returns></returns>
        public static List<String> GetMultiDimIndex(String arrDim)
        {
            // Parses "min-max" ranges separated by ';' and lists every index combination as a
            // "[a,b,...]" string, sorted with NaturalStringComparer. Example: "1-2;3-4" yields
            // [1,3], [2,3], [1,4] and [2,4] before sorting. The count is the product of the range
            // sizes.
            var indexList = new List<string>();
            var dentries = arrDim.Split(';');
            try
            {
                var ranges = new List<Range>();
                foreach (var entry in dentries)
                {
                    var range = new Range();
                    // Each entry needs two parts around '-'. A missing part or a non-number
                    // throws, and that ends in the empty result below.
                    var dim = entry.Split('-');
                    range.Min = int.Parse(dim[0]);
                    range.Max = int.Parse(dim[1]);
                    range.Counter = range.Min;
                    ranges.Add(range);
                }
                // The do-while emits the starting combination first, then one combination per
                // successful increment, until every counter has wrapped back to its Min.
                do
                {
                    var index = GetCounters(ranges);
                    indexList.Add(index);
                } while (IncCounters(ranges));
            }
            catch
            {
                // Any parse error yields an empty list. Callers treat that as an error and log it.
                return new List<string>();
            }
            var snc = new NaturalStringComparer();
            indexList.Sort(snc);
            return indexList;
        }

        /// <summary>
        /// gets the counters from list
        /// </summary>
        /// <param name="ranges"></param>
        /// <returns></returns>
        static string GetCounters(List<Range> ranges)
        {
            // Joins the current counter values with commas inside brackets. The trailing comma is
            // removed before the closing bracket, so ranges 2 and 5 give "[2,5]".
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            foreach (var range in ranges)
            {
                sb.Append(range.Counter);
                sb.Append(',');
            }
            sb.Remove(sb.Length - 1, 1);
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// increments the counters
        /// </summary>
        /// <param name="ranges"></param>
        /// <returns></returns>
        static bool IncCounters(List<Range> ranges)
        {
            // Works like an odometer with the first range as the fastest digit. The first counter
            // below its Max is incremented and true is returned. Counters at Max are reset to Min
            // and the next range is tried. False means every counter wrapped, so the enumeration
            // is complete.
            var loop = true;
            foreach (var range in ranges)
            {
                // A range whose Min exceeds its Max never increments, so it contributes only its
                // Min value.
                if (range.Counter < range.Max)
                {
                    range.Counter++;
                    return true;
                }
                else
                {
                    range.Counter = range.Min;
                    loop = false;
                }
            }
            // This is reached only after all ranges were reset, which leaves the counters at their
            // Min values again.
            return loop;
        }
        #endregion
    }
}
