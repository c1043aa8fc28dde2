using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelveLor.Browser.Shared;
using System.Reflection;
using MemberInfo = MelveLor.Browser.Shared.MemberInfo;
using MelveLor.Development;
using RaldeRen.OPCUA.Brw.Exceptions;

namespace RaldeRen.Browser.Utils
{
  public class BrowserHelper
  {
    #region Parameter und Felder...
    public static bool SplitArray = false;
    public static bool SplitStructure = false;
    public static bool FilterItems = false;
    public static bool FilterNodes = false;
    public static bool FilterStructMembers = false;
    public static bool FilterStructNodes = false;
    public static bool FilterStructTypes = false;
    public static bool Case = false;
    public static List<string> Tasks = new List<string>();
    public static string Filter = "";
    public static bool FilterCondition = false;
    public static BrowserInitInfo InitInfo;
    public static bool IsSymbolic = true;
    // Item-IDs.
    private static Dictionary<string, string> _itemIDs = new Dictionary<string, string>();
    private static List<StructureInfo> _structures = new List<StructureInfo>();
    private static Branch _rootBranch;
    #endregion
    #region Text-Methoden...
    /// <summary>
    /// Return the translation from CText.
    /// </summary>
    /// <param name="text">Text that a translation should be done for.</param>
    /// <returns>Returns a translated text.</returns>
    public static string GetText(string text)
    {
      return CText.GetText(Assembly.GetExecutingAssembly(), "SybeRen.Browser.Utils.Resources.Texts", text);
    }

    /// <summary>
    /// Return the translation from CText.
    /// </summary>
    /// <param name="text">Text that a translation should be done for.</param>
    /// <param name="parameters"></param>
    /// <returns>Returns a translated text with all occurances of given parameters within the text.</returns>
    public static string GetTextParams(string text, params object[] parameters)
    {
      return CText.GetTextParams(Assembly.GetExecutingAssembly(), "SybeRen.Browser.Utils.Resources.Texts", text, parameters);
    }
    #endregion
    #region Splitten der Parse-Daten...
    /// <summary>
    /// Deletes the first branch levels defined with the property Level.
    /// </summary>
    /// <param name="alias">Alias name to be modified.</param>
    /// <param name="level">Branch levels that will be deleted.</param>
    /// <returns>String with modified alias name.</returns>
    public static string ShortenAlias(string alias, int level)
    {
      string tempAlias = alias;

      for (int i = 0; i < level; i++)
      {
        int idxOfPoint = tempAlias.IndexOf(".", StringComparison.Ordinal);
        if (idxOfPoint <= 0)
        {
          break;
        }
        
        tempAlias = tempAlias.Substring(idxOfPoint + 1, tempAlias.Length - idxOfPoint - 1);
      }

      return tempAlias;
    }

    /// <summary>
    /// This method Splits the ParseFinishedEventArgs depending on the Splitparameters.
    /// </summary>
    /// <param name="args">ParseFinishedEventArgs that will be modified.</param>
    /// <returns>ParseFinishedEventArgs with all parameters that should be splitted splitted.</returns>
    public static ParseFinishedEventArgs ModifyParseResult(ParseFinishedEventArgs args)
    {
      // The split steps work on these static fields, so this method is not safe for parallel use.
      // The results are written back into args at the end.
      _itemIDs = args.ItemIDs;
      _rootBranch = args.RootBranch;
      _structures = args.Structures;

      // The order matters: multi-dimensional struct members and items are expanded before the
      // one-dimensional split, and SplitArrays, which reads FieldSize, runs after
      // SplitStructArrays has set FieldSize for string members. Structures are flattened last, so
      // the branches built from them see the already expanded members.
      SplitMultipleStructMembers();
      SplitMultipleItems();
      SplitStructArrays();
      SplitArrays();
      if (SplitStructure)
      {
        SplitStructures();
      }

      SortBranch(_rootBranch);
      
      args.ItemIDs = _itemIDs;
      args.RootBranch = _rootBranch;
      args.Structures = _structures;

      return args;
    }

    /// <summary>
    /// Logs every structure whose nesting depth goes above 100. GetStructLevel starts at 1 here, so
    /// a structure with no struct members counts as depth 1. Recursive structures must have been
    /// ruled out before, because the depth walk has no cycle guard.
    /// </summary>
    public static void GetStructDepth(List<StructureInfo> structures)
    {
      foreach (StructureInfo si in structures)
      {
        if (GetStructLevel(si, structures, 1) > 100)
        {
          LogMessages.CreateMessageLogEntry(GetTextParams("MaxStructDepth", si.Name), "BrowserHelper.GetStructDepth()");
        }
      }
    }

    public static void GetItemCount(ParseFinishedEventArgs args)
    {
      long itemCount = 0;

      foreach (ItemInfo ii in args.RootBranch._itemInfos)
      {
        if (ii.DataType == EvbevioDataTypes.KOID)
        {
          if (ii.FieldSize == 0)
          {
            if (ii.Reserved != null)
            {
              List<string> longIndex = GetMultiDimIndex((string)ii.Reserved);
              itemCount += longIndex.Count * GetStructMemberCount(ii.StructureName, args.Structures);
            }
            else
            {
              itemCount += GetStructMemberCount(ii.StructureName, args.Structures);
            }
          }
          else
          {
            itemCount += ii.FieldSize * GetStructMemberCount(ii.StructureName, args.Structures);
          }
        }
        else if (ii.FieldSize == 0)
        {
          if (ii.Reserved != null)
          {
            List<string> longIndex = GetMultiDimIndex((string)ii.Reserved);
            itemCount += longIndex.Count;
          }
          else
          {
            itemCount += 1;
          }
        }
        else
        {
          itemCount += ii.FieldSize;
        }
      }

      foreach (Branch b in args.RootBranch._subBranches)
      {
        itemCount += GetBranchItemCount(b, args.Structures);
      }

      LogMessages.CreateMessageLogEntry(GetTextParams("ItemCounter", itemCount), "BrowserHelper.GetItemCount()");
    }
    #endregion
    #region Filtern der Parse-Daten...
    /// <summary>
    /// Checks List of StructureInfos for filters.
    /// </summary>
    /// <param name="filter">Alias Filter for Structures.</param>
    /// <param name="condition">Options for that the Structure should be filtered.</param>
    /// <param name="structs">Structures that should be modified.</param>
    /// <returns>List of StructureInfos that are modified by the "FilterProperties".</returns>
    public static List<StructureInfo> UseBWStructFilter(string filter, bool condition, List<StructureInfo> structs)
    {
      // Rückgabelist von StructureInfo.
      List<StructureInfo> filteredStructs = new List<StructureInfo>();
      List<MemberInfo> memberInfos;
      // Wenn kein Filter angelegt ist, also FilterText = "", oder wenn kein FilterText gefunden wurde
      if (filter == "")
      {
        return structs;
      }
      else
      {
        // Filter Array aufbauen.
        string[] filterArray = filter.Split(';');
        foreach (StructureInfo si in structs)
        {
          memberInfos = new List<MemberInfo>();
          // Struktur Member durchgehen (letzter Strukturmember aus der XML Datei ist leer).
          for (int i = 0; i < si.Members.Length - 1; i++)
          {
            MemberInfo mi = si.Members[i];
            // Schauen ob der Alias (Mitgliedsname) mit dem Filter übereinstimmt.
            string alias = mi.Alias;
            bool match = false;
            foreach (string filterPart in filterArray)
            {
              if (alias.Contains(filterPart))
              {
                match = true;
                break;
              }
            }
            // Wenn Filter zutrifft.
            if (match != condition)
            {
              // In specialfiltered Members packen.
              memberInfos.Add(mi);
            }
          }
          // Letzter Strukturmember aus der XML Datei muss immer dabei sein, auch in die specialfiltered Members packen.
          if (si.Members.Length != 0)
          {
            memberInfos.Add(si.Members[si.Members.Length - 1]);
          }

          // Neue StructureInfo bauen.
          StructureInfo filteredStructureInfo = new StructureInfo();
          filteredStructureInfo.Name = si.Name;
          filteredStructureInfo.Members = memberInfos.ToArray();
          // StructureInfo der Rückgabeliste zufügen.
          filteredStructs.Add(filteredStructureInfo);
        }
        return filteredStructs;
      }
    }
    /// <summary>
    /// Checks Branch for filters and builds new Branch.
    /// </summary>  
    /// <param name="filter">Alias Filter for Items.</param>
    /// <param name="condition">Options for that the Item should be filtered.</param>
    /// <param name="filterNodes">Wether the filter works on nodes too</param>
    /// <param name="branch">Branch that should be modified.</param>
    /// <returns>Branch that is modified by the "specialfilter".</returns>
    public static Branch UseBWItemFilter(string filter, bool condition, IBranch branch, bool filterNodes)
    {
      if (filter == "")
      {
        // Wenn kein filter angelegt ist, also FilterText = "", oder wenn kein FilterText gefunden wurde.
        return (Branch)branch;
      }
      else
      {
        // Neuen Branch bauen.
        Branch filteredBranch = new Branch(null, branch.Name);
        // Listen für ItemInfos und Branches.
        List<ItemInfo> filteredItemInfos = new List<ItemInfo>();
        List<IBranch> filteredSubBranches = new List<IBranch>();
        // Filter Array aufbauen.
        string[] filterArray = filter.Split(';');

        // Itemliste des AB Brw-Branch durchgehen.
        foreach (ItemInfo brwBranchItemInfos in branch.Items)
        {
          // Schauen ob der Alias mit dem Item1-Branch-Filter übereinstimmt.
          string alias = brwBranchItemInfos.Alias;
          bool match = false;
          foreach (string filterPart in filterArray)
          {
            if (alias.Contains(filterPart))
            {
              match = true;
              break;
            }
          }
          // Wenn Item zutrifft, in die Itemliste packen.
          if (match != condition)
          {
            filteredItemInfos.Add(brwBranchItemInfos);
          }
        }

        // Branches am AB Brw-Branch prüfen.
        foreach (IBranch brwsubBranch in branch.Branches)
        {
          // seperat durchgereichter rekursiv Filter.
          Branch filteredNodesBranch = UseBWItemFilter(filter, condition, brwsubBranch, filterNodes);
          // überprüfen ob der gefilterte Branch Einträge hat ohne Ausnahme
          if (filteredNodesBranch._subBranches.Count != 0 || filteredNodesBranch._itemInfos.Count != 0)
          {
            filteredSubBranches.Add(filteredNodesBranch);
          }
        }        
        // Dem neuen Branch seine Itemlisten und Subbrach-Listen zuordnen.
        filteredBranch._itemInfos = filteredItemInfos;
        filteredBranch._subBranches = filteredSubBranches;

        if (filterNodes)
        {
          return UseBWBranchFilter(filter, condition, filteredBranch, branch.Name);
        }
        else
        {
          // Zurückgeben.
          return filteredBranch;
        }
      }
    }
    /// <summary>
    /// Overload of UseBWItemFilter method.
    /// Check Branch for filters and builds new Branch.
    /// </summary>
    /// <param name="filter">Alias Filter for Items.</param>
    /// <param name="condition">Options for that the Item should be filtered.</param>
    /// <param name="branch">Branch that should be modified.</param>
    /// <param name="parentName">Branch fullname of parent Branch.</param>
    /// <returns>Branch that is modified by the "specialfilter".</returns>
    private static Branch UseBWBranchFilter(string filter, bool condition, Branch branch, string parentName)
    {
      // Listen für ItemInfos und Branches.
      List<IBranch> filteredSubBranches = new List<IBranch>();
      
      // Branches am AB Brw-Branch prüfen
      foreach (Branch brwsubBranch in branch._subBranches)
      {
        // Fullname zusammenstellen.
        string fullName = parentName + "." + brwsubBranch.Name;
        // seperat durchgereichter rekursiv Filter.
        Branch filteredNodesBranch = UseBWBranchFilter(filter, condition, brwsubBranch, fullName);
        // Schauen ob der FullName mit dem Nodes-Branch-Filter übereinstimmt.
        string[] filterArray = filter.Split(';');
        bool match = false;
        foreach (string filterPart in filterArray)
        {
          if (fullName.Contains(filterPart))
          {
            match = true;
            break;
          }
        }
        // Die Nodes werden gefiltert.
        // überprüfen ob der gefilterte Branch Einträge hat die nicht Ausnahme sind
        if (match != condition)
        {
          filteredSubBranches.Add(filteredNodesBranch);
        }
        // überprüfen ob der gefilterte Branch Einträge hat die BlackList Option ist
        else if (filteredNodesBranch._subBranches.Count > 0 && !condition)
        {
          filteredSubBranches.Add(filteredNodesBranch);
        }
      }

      // Dem neuen Branch seine Itemlisten und Subbrach-Listen zuordnen.
      branch._subBranches = filteredSubBranches;
      // Branch zurückgeben.
      return branch;
    }
    /// <summary>
    /// Filtered ParseFinishedEventArgs with specified filter expression
    /// </summary>
    /// <param name="filter">Filterexpression</param>
    /// <param name="condition">Filter alias or exclude</param>
    /// <param name="args">Args of the ParseFinished event</param>
    /// <returns>Modified args structure</returns>
    public static ParseFinishedEventArgs UseBWFilter(string filter, bool condition, ParseFinishedEventArgs args)
    {
      //Filter off.
      if (filter == "")
      {
        return args;
      }

      Filter = filter;
      FilterCondition = condition;

      if (!SplitStructure)
      {
        args.Structures = UseBWFilterStructs(filter, condition, args.Structures);
      }

      args.RootBranch = BuildFullBranchNames(args.RootBranch.Name, args.RootBranch);
      args.RootBranch = UseBWFilterBranch(filter, condition, args.RootBranch, args.Structures);

      return args;
    }
    /// <summary>
    /// This method is responsible for deleting empty items
    /// </summary>
    /// <param name="args">parse Finished Event Args</param>
    /// <returns></returns>
    public static ParseFinishedEventArgs RemoveEmptyItems(ParseFinishedEventArgs args)
    {
      // delete empty structures
      args.Structures = RemoveEmptyStructures(args.Structures);
      // delete empty struct members
      RemoveEmptyBranchStructures(args.RootBranch, args.Structures);
      // delete empty branches
      RemoveEmptyBranches(args.RootBranch);

      return args;
    }
    /// <summary>
    /// Filtered Structures with specified filter expression
    /// </summary>
    /// <param name="filter">Filterexpression</param>
    /// <param name="condition">Filter or exclude</param>
    /// <param name="structs">Struct array that should be filtered</param>
    /// <returns></returns>
    private static List<StructureInfo> UseBWFilterStructs(string filter, bool condition, List<StructureInfo> structs)
    {
      if (filter == "")
      {
        //Filter off.
        return structs;
      }

      // Liste von StructureInfo.
      List<StructureInfo> filteredStructs = new List<StructureInfo>();

      // check if Filterpart has to be applied to Struct Members too
      if (!FilterStructTypes)
      {
        // Loop Structures
        foreach (StructureInfo si in structs)
        {
          // Filter struct
          StructureInfo filteredStructureInfo = FilterStructure(si, filter, condition);
          // store struct in list
          filteredStructs.Add(filteredStructureInfo);
        }

        return filteredStructs;
      }

      // Whitelist
      if (condition)
      {
        // Loop with filter settings
        foreach (StructureInfo si in structs)
        {
          // Struct & child filter active
          // Filter structure only
          if (IsMatch(si.Name, filter) != condition)
          {
            StructureInfo filteredStructureInfo = FilterStructureTypeOptionBlack(si, filter);
            filteredStructs.Add(filteredStructureInfo);
          }
        }
        return filteredStructs;
      }

      // Blacklist
      List<string> notRemovableStructs = new List<string>();
      List<string> notRemovableParentStructs = new List<string>();

      // walk trough all structures
      foreach (StructureInfo si in structs)
      {
        // check if structure should be excluded
        if (IsMatch(si.Name, filter) != condition)
        {
          // add structure to not removable lists
          if (!notRemovableStructs.Contains(si.Name))
          {
            notRemovableStructs.Add(si.Name);
          }

          // loop to find nested structures
          GetNotRemovableStructs(si, structs, notRemovableStructs);
          GetNotRemovableParentStructs(si, structs, notRemovableParentStructs);
        }
      }

      //  walk trough the struct array again
      foreach (StructureInfo si in structs)
      {
        // check if struct is safe
        if (notRemovableStructs.Contains(si.Name))
        {
          // filter struct name
          filteredStructs.Add(si);
        }
        // don't filter struct
        if (notRemovableParentStructs.Contains(si.Name))
        {
          // apply filter
          StructureInfo filteredStructureInfo = FilterStructureTypeOptionWhite(si, filter, notRemovableStructs, notRemovableParentStructs, structs);
          filteredStructs.Add(filteredStructureInfo);
        }
      }
      return filteredStructs;
    }
    /// <summary>
    /// Filtered Struct with Members only with specified filter expression
    /// </summary>
    /// <param name="sInfo">Struct array that should be filtered</param>
    /// <param name="filter">Filterexpression</param>
    /// <returns></returns>
    private static StructureInfo FilterStructureTypeOptionBlack(StructureInfo sInfo, string filter)
    {
      StructureInfo filteredStructureInfo  = new StructureInfo();
      List<MemberInfo> filteredMemberInfos = new List<MemberInfo>();
      
      // structure members Loop
      foreach (MemberInfo mi in sInfo.Members)
      {
        // Filter DataType
        if (mi.DataType == EvbevioDataTypes.KOID)
        {
          // filter structure members
          if (!IsMatch(mi.StructureName, filter))
          {
            filteredMemberInfos.Add(mi);
          }
        }
        else
        {
          // check if BaseMember Filter is active
          if (FilterStructMembers)
          {
            // filter fields within struct
            if (!IsMatch(mi.Alias, filter))
            {
              filteredMemberInfos.Add(mi);
            }
          }
          else
          {
            filteredMemberInfos.Add(mi);
          }
        }
      }

      filteredStructureInfo.Name = sInfo.Name;
      filteredStructureInfo.Members = filteredMemberInfos.ToArray();

      return filteredStructureInfo;
    }
    /// <summary>
    /// Filtered Struct with members only with specified filter expression
    /// </summary>
    /// <param name="sInfo">Structo array that should be filtered</param>
    /// <param name="filter">Filterexpression</param>
    /// <param name="notRemovableStructs">List containing all structs filtertext applies to</param>
    /// <param name="notRemovableParentStructs">List containing all structs in which notRemovableStructs is placed in</param>
    /// <param name="structs">List containing all structs</param>
    /// <returns></returns>
    private static StructureInfo FilterStructureTypeOptionWhite(StructureInfo sInfo, string filter, List<string> notRemovableStructs, List<string> notRemovableParentStructs, List<StructureInfo> structs)
    {
      StructureInfo filteredStructureInfo = new StructureInfo();
      List<MemberInfo> filteredMemberInfos = new List<MemberInfo>();

      // structure members Loop
      foreach (MemberInfo mi in sInfo.Members)
      {
        // Filter DataType (MemberInfo der eine Subtypstruktur enthält)
        if (mi.DataType == EvbevioDataTypes.KOID)
        {
          // search for structs to remove
          // if not in list
          if (IsMatch(mi.StructureName, notRemovableStructs, notRemovableParentStructs))
          {
            // but real match
            if (IsRealMatch(mi.StructureName, filter, structs))
            {
              filteredMemberInfos.Add(mi);
            }
          }
        }
        else
        {
          // check if BaseMember Filter is active
          if (FilterStructMembers)
          {
            //search for fields within struct to remove
            if (IsMatch(mi.Alias, filter))
            {
              filteredMemberInfos.Add(mi);
            }
          }
          else
          {
            filteredMemberInfos.Add(mi);
          }
        }
      }

      filteredStructureInfo.Name = sInfo.Name;
      filteredStructureInfo.Members = filteredMemberInfos.ToArray();
      
      return filteredStructureInfo;
    }
    /// <summary>
    /// Filtered Struct with specified filter expression
    /// </summary>
    /// <param name="sInfo">Struct array that should be filtered</param>
    /// <param name="filter">Filterexpression</param>
    /// <returns></returns>
    private static StructureInfo FilterStructure(StructureInfo sInfo, string filter, bool condition)
    {
      StructureInfo filteredStructureInfo = new StructureInfo();
      List<MemberInfo> filteredMemberInfos = new List<MemberInfo>();

      // structure members Loop
      foreach (MemberInfo mi in sInfo.Members)
      {
        // Filter Datatype
        if (mi.DataType == EvbevioDataTypes.KOID)
        {
          // check if BaseMember Filter is active
          if (FilterStructNodes)
          {
            // Filter substructure Name (MemberInfo that contain subtype structure)
            // if not in list add item
            if (IsMatch(mi.Alias, filter) != condition)
            {
              filteredMemberInfos.Add(mi);
            }
          }
          else
          {
            // no filter add item
            filteredMemberInfos.Add(mi);
          }
        }
        else
        {
          // check if BaseMember Filter is active
          if (FilterStructMembers)
          {
            // Filter Members
            // if not in list add item
            if (IsMatch(mi.Alias, filter) != condition)
            {
              filteredMemberInfos.Add(mi);
            }
          }
          else
          {
            // no base member filter add item
            filteredMemberInfos.Add(mi);
          }
        }
      }

      filteredStructureInfo.Name = sInfo.Name;
      filteredStructureInfo.Members = filteredMemberInfos.ToArray();
      
      return filteredStructureInfo;
    }
    /// <summary>
    /// Filtered Branch with specified filter expression
    /// </summary>
    /// <param name="branch">Branch that should be filtered</param>
    /// <param name="filter">Filterexpression</param>
    /// <param name="structs">Struct array that is used to filter items with structtype if active</param>
    /// <returns></returns>
    private static Branch UseBWFilterBranch(string filter, bool condition, Branch branch, List<StructureInfo> structs)
    {
      if (filter == "")
      {
        // no filter, return branch
        return branch;
      }

      // create new empty branch to store filtered items in
      Branch filteredBranch = new Branch(branch.Parent, branch.Name);
      
      // check if Filterpart has to be applied to Struct Members too
      if (!FilterStructTypes)
      {
        filteredBranch = FilterBranch(filter, condition, branch, new List<string>());
        return filteredBranch;
      }
      
      // Whitelist?
      if (condition)
      {
        filteredBranch = FilterBranch(filter, condition, branch, new List<string>());
        return filteredBranch;
      }

      // Blacklist:
      List<string> notRemovableStructs = new List<string>();

      // walk trough all structures
      foreach (StructureInfo si in structs)
      {
        // check if structure should be excluded
        if (IsMatch(si.Name, filter) != condition)
        {
          // add structure to not removable lists
          if (!notRemovableStructs.Contains(si.Name))
          {
            notRemovableStructs.Add(si.Name);
          }
          // loop to find nested structures
          GetNotRemovableParentStructs(si, structs, notRemovableStructs);
        }
      }
      
      // filter array Loop
      filteredBranch = FilterBranch(filter, condition, branch, notRemovableStructs);
      return filteredBranch;
    }
    /// <summary>
    /// Filtered Branch recursive with specified filter expression
    /// </summary>
    /// <param name="filter">Filterexpression</param>
    /// <param name="condition">Filter or exclude</param>
    /// <param name="branch">Branch that should be filtered</param>
    /// <param name="notRemovableStructs">List to check if Struct should be filtered</param>
    /// <returns></returns>
    private static Branch FilterBranch(string filter, bool condition, Branch branch, List<string> notRemovableStructs)
    {
      Branch filteredBranch = new Branch(branch.Parent, branch.Name);
      List<IBranch> filteredBranches = new List<IBranch>();
      List<ItemInfo> filteredItems = new List<ItemInfo>();

      // filter items in branch
      foreach (ItemInfo itemInfo in branch._itemInfos)
      {
        // Filter Datatype options
        if (itemInfo.DataType == EvbevioDataTypes.KOID && !FilterStructNodes)
        {
          // check if structtype filter is active
          if (!FilterStructTypes)
          {
            filteredItems.Add(itemInfo);
          }
          else
          {
            // Whitelist
            if (condition)
            {
              // if not in list add item
              if (!IsMatch(itemInfo.StructureName, filter))
              {
                filteredItems.Add(itemInfo);
              }
            }
            else
            { // Blacklist
              // add items wich should stay in List
              if (IsMatch(itemInfo.StructureName, notRemovableStructs, notRemovableStructs))
              {
                filteredItems.Add(itemInfo);
              }
            }
          }
        }
        else
        {
          // check if item should be excluded
          if (IsMatch(itemInfo.Alias, filter) != condition)
          {
            // add item
            filteredItems.Add(itemInfo);
          }
        }
      }

      // filter subbranches in branch
      foreach (Branch subBranch in branch._subBranches)
      {
        // call FilterBranch recursive
        if (!FilterNodes)
        {
          filteredBranches.Add(FilterBranch(filter, condition, subBranch, notRemovableStructs));
        }
        // if not in list
        else if (IsMatch(subBranch.FullName, filter) != condition)
        {
          filteredBranches.Add(FilterBranch(filter, condition, subBranch, notRemovableStructs));
        }
      }

      // add filtered items
      filteredBranch._subBranches.AddRange(filteredBranches);
      filteredBranch._itemInfos.AddRange(filteredItems);
      return filteredBranch;
    }
    /// <summary>
    /// Get all structs that are used in parent structures
    /// </summary>
    /// <param name="sInfo">Structure that should be checked to be not removed</param>
    /// <param name="structs">All structures</param>
    /// <param name="notRemovableParentStructs">List containing all parent structures</param>
    private static void GetNotRemovableParentStructs(StructureInfo sInfo, List<StructureInfo> structs, List<string> notRemovableParentStructs)
    {
      foreach (StructureInfo si in structs)
      {
        foreach (MemberInfo mi in si.Members)
        {
          // Filter Structurename
          if (mi.StructureName == sInfo.Name)
          {
            // add name to removeList
            if (!notRemovableParentStructs.Contains(si.Name)) notRemovableParentStructs.Add(si.Name);

            // loop to find nested structures
            GetNotRemovableParentStructs(si, structs, notRemovableParentStructs);
            // break if struct Type is found
            break;
          }
        }
      }
    }
    /// <summary>
    /// Get all structs that are used in child structures
    /// </summary>
    /// <param name="sInfo">Structure that should be checked to be not removed</param>
    /// <param name="structs">All structures</param>
    /// <param name="notRemovableStructs">List containing all child structures</param>
    private static void GetNotRemovableStructs(StructureInfo sInfo, List<StructureInfo> structs, List<string> notRemovableStructs)
    {
      // loop all member
      foreach (MemberInfo memberInfo in sInfo.Members)
      {
        // search structs to exclude
        // check if member is subtype structure
        if (memberInfo.DataType == EvbevioDataTypes.KOID)
        {
          if (!notRemovableStructs.Contains(memberInfo.StructureName))
          {
            notRemovableStructs.Add(memberInfo.StructureName);
          }

          // loop to find nested structures
          StructureInfo subStruct = structs.Find(x => x.Name == memberInfo.StructureName);
          if (subStruct!= null) GetNotRemovableStructs(subStruct, structs, notRemovableStructs);
        }
      }
    }
    /// <summary>
    /// recursive matching of structs
    /// </summary>
    /// <param name="structName">Structname that should be checked</param>
    /// <param name="filter">Filterexpression</param>
    /// <param name="structs">Structures</param>
    /// <returns></returns>
    private static bool IsRealMatch(string structName, string filter, List<StructureInfo> structs)
    {
      StructureInfo structWithName = structs.Find(x => x.Name == structName);

      if (structWithName == null) return false;

      // match structname
      if (IsMatch(structWithName.Name, filter)) return true;

      // walk trough members 
      foreach (MemberInfo sm in structWithName.Members)
      {
        // check if structure members are anoher structure  
        if (sm.DataType == EvbevioDataTypes.KOID)
        {
          // match Fields in structure
          if (IsMatch(sm.StructureName, filter)) return true;

          //recursive call
          if (IsRealMatch(sm.StructureName, filter, structs)) return true;
        }
      }
      return false;
    }
    /// <summary>
    /// check if filtertext is in name
    /// </summary>
    /// <param name="alias">Name that should be mached</param>
    /// <param name="filter">Filterexpression.</param>
    /// <returns></returns>
    private static bool IsMatch(string alias, string filter)
    {
      // Filter match testing.
      string[] filterArray = filter.Split(';');
      bool match = false;
      //check for match
      foreach (string filterPart in filterArray)
      {
        // casesensitive match?
        if (Case)
        {
          if (alias.Contains(filterPart))
          {
            match = true;
            break;
          }
          continue;
        }

        // not casesensitive
        if (alias.ToUpper().Contains(filterPart.ToUpper()))
        {
          match = true;
          break;
        }
      }
      return match;
    }
    /// <summary>
    /// check if name equals names in lists
    /// </summary>
    /// <param name="structName">structname that should be checked</param>
    /// <param name="notRemovableStructs">not removable structs list</param>
    /// <param name="notRemovableParentStructs">List containing all structs the structname is used in</param>
    /// <returns></returns>
    private static bool IsMatch(string structName, List<string> notRemovableStructs, List<string> notRemovableParentStructs)
    {
      //check for match in not removable structs
      foreach (string removableStruct in notRemovableStructs)
      {
        // casesensitive match?
        if (Case)
        {
          if (removableStruct == structName)
          {
            return true;
          }
          continue;
        }
        // not casesensitive
        if (removableStruct.ToUpper() == structName.ToUpper())
        {
          return true;
        }
      }

      // check for match in not removable parent structs
      foreach (string removableStruct in notRemovableParentStructs)
      {
        // casesensitive match?
        if (Case)
        {
          if (removableStruct == structName)
          {
            return true;
          }
          continue;
        }
        // not casesensitive
        if (removableStruct.ToUpper() == structName.ToUpper())
        {
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// delete all unused structs from branches
    /// </summary>
    /// <param name="branch">Branch to be filtered</param>
    /// <param name="structures">List with structures</param>
    private static void RemoveEmptyBranchStructures(Branch branch, List<StructureInfo> structures)
    {
      List<ItemInfo> filteredItems = new List<ItemInfo>();

      // filter items in branch
      foreach (ItemInfo itemInfo in branch.Items)
      {
        // Filter Datatype options
        if (itemInfo.DataType == EvbevioDataTypes.KOID)
        {
          StructureInfo structWithName = structures.Find(x => x.Name == itemInfo.StructureName);

          // struct name match
          if ((structWithName != null))
          {
            // add item
            filteredItems.Add(itemInfo);
          }
        }
        else
        {
          filteredItems.Add(itemInfo);
        }
      }

      // filter subbranches in branch
      foreach (Branch subbranch in branch._subBranches)
      {
        // call FilterBranches recursive including ItemInfo
        RemoveEmptyBranchStructures(subbranch, structures);
      }

      // add filtered items
      branch._itemInfos.Clear();
      branch._itemInfos.AddRange(filteredItems);
    }
    /// <summary>
    /// Delete empty branches within branch
    /// </summary>
    /// <param name="branch">Branch to be filtered</param>
    private static void RemoveEmptyBranches(Branch branch)
    {
      List<IBranch> filteredBranches = new List<IBranch>();
      // filter subbranches in branch
      foreach (Branch subbranch in branch._subBranches)
      {
        // call FilterBranches recursive including ItemInfo
        RemoveEmptyBranches(subbranch);
        // add branch if not empty
        if ((subbranch._itemInfos.Count > 0) || (subbranch._subBranches.Count > 0))
        {
          filteredBranches.Add(subbranch);
        }
      }
      // add filtered items
      branch._subBranches.Clear();
      branch._subBranches.AddRange(filteredBranches);
    }
    /// <summary>
    /// Remove all empty structs - recursive
    /// </summary>
    /// <param name="structures">All structs</param>
    /// <returns></returns>
    private static List<StructureInfo> RemoveEmptyStructures(List<StructureInfo> structures)
    {
      // get depth of struct tree
      int maxLvl = GetStructMaxLevel(structures);
      // delete empty structs in struct array
      structures = RemoveStructs(structures);
      // delete empty (struct)members in structs -  recursive
      for (int i = 0; i < maxLvl; i++)
      {
        structures = RemoveStructMembers(structures);
      }
      // return modified struct array
      return structures;
    }
    /// <summary>
    /// delete empty structs within struct array
    /// </summary>
    /// <param name="structures">Struct array that should be checked</param>
    /// <returns></returns>
    private static List<StructureInfo> RemoveStructs(List<StructureInfo> structures)
    {
      List<StructureInfo> filteredStructs = new List<StructureInfo>();

      foreach (StructureInfo structureInfo in structures)
      {
        // check if struct is empty
        if (structureInfo.Members.Length != 0)
        {
          //add filtered struct
          filteredStructs.Add (structureInfo);
        }
      }
      return filteredStructs;
    }
    /// <summary>
    /// delete empty struct member within structs
    /// </summary>
    /// <param name="structures">Struct array that should be filtered</param>
    /// <returns></returns>
    private static List<StructureInfo> RemoveStructMembers(List<StructureInfo> structures)
    {
      // Liste von StructureInfo.
      List<StructureInfo> filteredStructs = new List<StructureInfo>();

      // Walk trough all structures
      foreach (StructureInfo si in structures)
      {
        StructureInfo filteredStructureInfo = new StructureInfo();
        filteredStructureInfo.Name = si.Name;

        List<MemberInfo> memberInfos = new List<MemberInfo>();
        foreach (MemberInfo memberInfo in si.Members)
        {
          // only process subtype structures
          if (memberInfo.DataType != EvbevioDataTypes.KOID)
          {
            // add base members
            memberInfos.Add(memberInfo);
          }
          else
          {
            StructureInfo structWithName = structures.Find(x => x.Name == memberInfo.StructureName);
            // struct name match
            if ((structWithName != null))
            {
              memberInfos.Add(memberInfo);
            }
          }
        }
        // add filtered struct
        if (memberInfos.Count > 0)
        {
          filteredStructureInfo.Members = memberInfos.ToArray();
          filteredStructs.Add(filteredStructureInfo);
        }
      }
      return filteredStructs;
    }
    /// <summary>
    /// get struct maximum depth of struct tree
    /// </summary>
    /// <param name="structures">struct array that should be checked</param>
    /// <returns></returns>
    private static int GetStructMaxLevel(List<StructureInfo> structures)
    {
      int maxLevel = 0;

      foreach (StructureInfo si in structures)
      {
        int level = GetStructLevel(si, structures, 0);
        if (level > maxLevel)
        {
          maxLevel = level;
        }
      }
      return maxLevel;
    }
    /// <summary>
    /// recursive depth test
    /// </summary>
    /// <param name="sInfo">struct to test depth</param>
    /// <param name="structures">all structs</param>
    /// <param name="level">current depth</param>
    /// <returns></returns>
    private static int GetStructLevel(StructureInfo sInfo, List<StructureInfo> structures, int level)
    {
      int maxLevel = level;

      foreach ( MemberInfo memberInfo in sInfo.Members)
      {
        int subLevel = 0;
        // check if struct mbr is a substruct
        if (memberInfo.DataType == EvbevioDataTypes.KOID)
        {
          StructureInfo structWithName = structures.Find(structure => structure.Name == memberInfo.StructureName);
          if (structWithName != null)
          {
            // recursive call
            subLevel = GetStructLevel(structWithName, structures, level + 1);
          }
        }
        // check if struct mbr depth biger
        if (subLevel > maxLevel)
        {
          maxLevel = subLevel;
        }
      }
      return maxLevel;
    }
    #endregion
    #region Itemids-Create-Methoden...
    /// <summary>
    /// Verwaltet das Befüllen der Variablen ParseFinishedEventArgs.ItemIDs.
    /// </summary>
    /// <param name="branch"></param>
    /// <param name="structs"></param>
    public static Dictionary<string, string> CreateItemIDs(Branch branch, List<StructureInfo> structs)
    {
      if (structs != null)
      {
        _structures = structs;
        _itemIDs.Clear();
      }

      foreach (ItemInfo ii in branch.Items)
      {
        // Verwaltung der ItemIDs.
        if (!_itemIDs.ContainsKey(ii.Alias))
        {
          _itemIDs.Add(ii.Alias, ii.ItemID);
        }
        else
        {
          LogMessages.CreateMessageLogEntry("Alias name already exist: " + ii.Alias, "CreateItemIDs");
          throw new DuplicateItemIdException();
        }

        // The struct members are registered under the plain alias first, then again under each
        // element index below, so a struct array gets both "A.x" and "A[1].x".
        if (ii.DataType == EvbevioDataTypes.KOID)
        {
          CreateStructItemIDs(ii, "");
        }

        // Array elements get keys such as "Alias[3]" over the range FieldsOffset to
        // FieldsOffset+FieldSize-1. Example: offset 1, size 3 gives [1], [2], [3]. The element
        // keys use a bare Add, so a clash throws ArgumentException rather than
        // DuplicateItemIdException.
        if (ii.FieldSize > 0)
        {
          for (int fSize = ii.FieldsOffset; fSize < ii.FieldSize + ii.FieldsOffset; fSize++)
          {
            // Verwaltung der ItemIDs.
            string tempIdx = "[" + fSize.ToString() + "]";
            _itemIDs.Add(ii.Alias + tempIdx, ii.ItemID + tempIdx);

            if (ii.DataType == EvbevioDataTypes.KOID)
            {
              CreateStructItemIDs(ii, tempIdx);
            }
          }
        }

        // Multi-dimensional items add one key per index string, e.g. "Alias[0,1]". These keys are
        // what the split methods look up for items with UnitClassDisplay set, so this table must
        // be built before splitting.
        ReservedInfo reservedInfo = ii.Reserved as ReservedInfo;
        if ((reservedInfo != null) && (reservedInfo.MatrixInfo != null))
        {
          foreach (string longIndex in GetMultiDimIndex(reservedInfo.MatrixInfo))
          {
            _itemIDs.Add(ii.Alias + longIndex, ii.ItemID + longIndex);
            if (ii.DataType == EvbevioDataTypes.KOID)
            {
              CreateStructItemIDs(ii, longIndex);
            }
          }
        }
      }

      foreach (IBranch b in branch.Branches)
      {
        CreateItemIDs((Branch)b, null);
      }

      return _itemIDs;
    }
    /// <summary>
    /// Itemid create for Struct
    /// </summary>
    /// <param name="itemInfo">Object on which allias and itemid are based on.</param>
    /// <param name="idx">index for struct arrays.</param>
    private static void CreateStructItemIDs(ItemInfo itemInfo, string idx)
    {
      StructureInfo tempStruct = new StructureInfo();
      foreach (StructureInfo si in _structures)
      {
        if (si.Name == itemInfo.StructureName)
        {
          tempStruct = si;
          break;
        }
      }

      if (tempStruct.Members != null)
      {
        foreach (MemberInfo mi in tempStruct.Members)
        {
          // operandID is false here, so the IDs are built by appending ".Member" to the item ID
          // rather than being looked up in the table being built.
          ItemInfo tempItemInfo = MemberToItemInfo(mi, itemInfo.AccessPath, itemInfo.AccessRight,
            itemInfo.Alias + idx, itemInfo.ItemID + idx, false);

          // Verwaltung der ItemIDs.
          if (!_itemIDs.ContainsKey(tempItemInfo.Alias))
          {
            _itemIDs.Add(tempItemInfo.Alias, tempItemInfo.ItemID);
          }
          else
          {
            LogMessages.CreateMessageLogEntry("Alias name already exist: " + tempItemInfo.Alias, "CreateStructItemIDs");
            throw new DuplicateItemIdException();
          }

          if (tempItemInfo.DataType == EvbevioDataTypes.KOID)
          {
            CreateStructItemIDs(tempItemInfo, "");
          }

          if (tempItemInfo.FieldSize > 0)
          {
            for (int fSize = tempItemInfo.FieldsOffset; fSize < tempItemInfo.FieldSize + tempItemInfo.FieldsOffset; fSize++)
            {
              // Verwaltung der ItemIDs.
              string tempIdx = "[" + fSize.ToString() + "]";
              if (!_itemIDs.ContainsKey(tempItemInfo.Alias + tempIdx))
              {
                _itemIDs.Add(tempItemInfo.Alias + tempIdx, tempItemInfo.ItemID + tempIdx);
              }
              else
              {
                LogMessages.CreateMessageLogEntry("Alias name already exist: " + tempItemInfo.Alias, "CreateStructItemIDs");
                throw new DuplicateItemIdException();
              }

              if (tempItemInfo.DataType == EvbevioDataTypes.KOID)
              {
                CreateStructItemIDs(tempItemInfo, tempIdx);
              }
            }
          }

          ReservedInfo reservedInfo = tempItemInfo.Reserved as ReservedInfo;
          if ((reservedInfo != null) && (reservedInfo.MatrixInfo != null))
          {
            foreach (string longIndex in GetMultiDimIndex(reservedInfo.MatrixInfo))
            {
              if (!_itemIDs.ContainsKey(tempItemInfo.Alias + longIndex))
              {
                _itemIDs.Add(tempItemInfo.Alias + longIndex, tempItemInfo.ItemID + longIndex);
              }
              else
              {
                LogMessages.CreateMessageLogEntry("Alias name already exists: " + tempItemInfo.Alias, "CreateStructItemIDs");
                throw new DuplicateItemIdException();
              }
              if (tempItemInfo.DataType == EvbevioDataTypes.KOID)
              {
                CreateStructItemIDs(tempItemInfo, longIndex);
              }
            }
          }
        }
      }
    }
    #endregion
    #region Split-Methoden...
    /// <summary>
    /// Splits at structure items and subitems.
    /// </summary>
    private static void SplitStructures()
    {
      List<Branch> branches = new List<Branch>();
      List<ItemInfo> itemInfos = new List<ItemInfo>();

      // Loop über die Iteminfos des Rootbranch.
      foreach (ItemInfo ii in _rootBranch._itemInfos)
      {
        bool operandID = false;
        if (ii.DataType == EvbevioDataTypes.KOID)
        {
          // A non-null UnitClassDisplay switches to looking item IDs up in _itemIDs instead of
          // building them from the parent ID. A missing key then throws KeyNotFoundException.
          if (ii.UnitClassDisplay != null)
          {
            operandID = true;
          }

          // Ein Strukturknoten wird gefunden.
          if (ii.FieldSize == 0)
          {
            // Normales Struct.
            Branch b = SplitStructToBranch(ii, operandID);
            // Branches without items and without sub-branches are dropped, e.g. when the split
            // filter removed every member.
            if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
            {
              branches.Add(b);
            }
          }
          else
          {
            // Each element of a struct array becomes its own branch, e.g. "Motor[0]" and
            // "Motor[1]". Unlike SplitBranchStructures, the element copy here does not carry
            // UnitClassDisplay.
            for (int sge = ii.FieldsOffset; sge < ii.FieldsOffset + ii.FieldSize; sge++)
            {
              // Ein Structarray wird gefunden.
              ItemInfo tempItemInfo = new ItemInfo();
              tempItemInfo.AccessPath = ii.AccessPath;
              tempItemInfo.AccessRight = ii.AccessRight;
              tempItemInfo.Alias = ii.Alias + "[" + sge.ToString() + "]";
              tempItemInfo.Comment = ii.Comment;
              tempItemInfo.DataType = ii.DataType;
              tempItemInfo.DisplayName = ii.DisplayName + "[" + sge.ToString() + "]";
              if (operandID)
              {
                tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
              }
              else
              {
                tempItemInfo.ItemID = ii.ItemID + "[" + sge.ToString() + "]";
              }
              tempItemInfo.StructureName = ii.StructureName;
              tempItemInfo.Text = ii.Text;

              // Array von normalen Structs.
              Branch b = SplitStructToBranch(tempItemInfo, operandID);
              if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
              {
                branches.Add(b);
              }
            }
          }
        }
        else
        {
          // Filterung beim Split.
          if (FilterItems)
          {
            // wenn filter nicht zutrifft
            if (IsMatch(ii.Alias, Filter) != FilterCondition)
            {
              // Normales Item dem Roobranch zufügen.
              itemInfos.Add(ii);
            }
          }
          else
          {
            // Normales Item dem Roobranch zufügen.
            itemInfos.Add(ii);
          }
        }
      }

      // Tasks abfragen.
      if (Tasks.Count == 0)
      {
        // Alle Branch.
        foreach (IBranch b in _rootBranch._subBranches)
        {
          // Branch suchen, in dem die Suche gestartet werden soll.
          Branch subB = SplitBranchStructures((Branch)b);

          // Branches in eine Liste stellen.
          if ((subB._itemInfos.Count > 0) || (subB._subBranches.Count > 0))
          {
            branches.Add(subB);
          }
        }
      }
      else
      {
        // Alle Branches des Rootbranch.
        foreach (Branch rootBranch in _rootBranch._subBranches)
        {
          if (Tasks.Contains(rootBranch.Name))
          {
            // Branch suchen, in dem die Suche gestartet werden soll.
            Branch subBranch = SplitBranchStructures(rootBranch);

            // Branches in eine Liste stellen.
            if ((subBranch._itemInfos.Count > 0) || (subBranch._subBranches.Count > 0))
            {
              branches.Add(subBranch);
            }
          }
        }
      }

      // Branches dem Rootbranch zufügen.
      _rootBranch._itemInfos = itemInfos;
      _rootBranch._subBranches.Clear();
      foreach (Branch b in branches)
      {
        _rootBranch._subBranches.Add(b);
      }

      // Branches mergen.
      _rootBranch._subBranches = MergeBranches(_rootBranch._subBranches);
    }
    /// <summary>
    /// Splits an item with structure members into branches.
    /// </summary>
    /// <param name="branch">Branch to be scanned for structures.</param>
    private static Branch SplitBranchStructures(Branch branch)
    {
      Branch tempBranch = new Branch(null, branch.Name);

      // Loop über die Iteminfos des Branches.
      foreach (ItemInfo ii in branch._itemInfos)
      {
        bool operandID = false;
        if (ii.DataType == EvbevioDataTypes.KOID)
        {
          if (ii.UnitClassDisplay != null)
          {
            operandID = true;
          }

          // Ein Strukturknoten wird gefunden.
          if (ii.FieldSize == 0)
          {
            // Normales Struct.
            Branch b = SplitStructToBranch(ii, operandID);
            if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
            {
              tempBranch._subBranches.Add(b);
            }
          }
          else
          {
            for (int sge = ii.FieldsOffset; sge < ii.FieldsOffset + ii.FieldSize; sge++)
            {
              // Ein Structarray wird gefunden.
              ItemInfo tempItemInfo = new ItemInfo();
              tempItemInfo.AccessPath = ii.AccessPath;
              tempItemInfo.AccessRight = ii.AccessRight;
              tempItemInfo.Alias = ii.Alias + "[" + sge.ToString() + "]";
              tempItemInfo.Comment = ii.Comment;
              tempItemInfo.DataType = ii.DataType;
              tempItemInfo.DisplayName = ii.DisplayName + "[" + sge.ToString() + "]";
              if (operandID)
              {
                tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
              }
              else
              {
                tempItemInfo.ItemID = ii.ItemID + "[" + sge.ToString() + "]";
              }
              tempItemInfo.StructureName = ii.StructureName;
              tempItemInfo.Text = ii.Text;
              tempItemInfo.UnitClassDisplay = ii.UnitClassDisplay;

              // Array von normalen Structs.
              Branch b = SplitStructToBranch(tempItemInfo, operandID);
              if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
              {
                tempBranch._subBranches.Add(b);
              }
            }
          }
        }
        else
        {
          // Filterung beim Split.
          if (FilterItems)
          {
            // wenn filter nicht zutrifft
            if (IsMatch(ii.Alias, Filter) != FilterCondition)
            {
              // Normales Item dem Roobranch zufügen.
              tempBranch._itemInfos.Add(ii);
            }
          }
          else
          {
            // Normales Item dem Roobranch zufügen.
            tempBranch._itemInfos.Add(ii);
          }     
        }
      }
      
      // Alle Branches des Branches.
      foreach (IBranch ib in branch._subBranches)
      {
        Branch b = SplitBranchStructures((Branch)ib);

        // Branches in eine Liste stellen.
        if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
        {
          tempBranch._subBranches.Add(b);
        }
      }

      // Branches mergen.
      tempBranch._subBranches = MergeBranches(tempBranch._subBranches);

      // Branch zurückgeben.
      return tempBranch;
    }
    /// <summary>
    /// Splits a structure item with structure members into branches.
    /// </summary>
    /// <param name="item">Item to be scanned for structures.</param>
    /// <returns>Structured branch.</returns>
    private static Branch SplitStructToBranch(ItemInfo item, bool operandID)
    {
      Branch sb = new Branch(null, item.DisplayName);
      StructureInfo si = new StructureInfo();

      // StructureInfo mit dem namen des items holen.
      foreach (StructureInfo subSi in _structures)
      {
        if (subSi.Name == item.StructureName)
        {
          List<MemberInfo> memberInfos = new List<MemberInfo>();
          si.Name = subSi.Name;
          foreach (MemberInfo mi in subSi.Members)
          {
            memberInfos.Add(mi);
          }
          si.Members = memberInfos.ToArray();
        }
      }

      if (si.Members != null)
      {
        foreach (MemberInfo mi in si.Members)
        {
          if (mi.DataType == EvbevioDataTypes.KOID)
          {
            // Ein Subtypstruktur wird gefunden.
            if (mi.FieldSize == 0)
            {
              // Normales Struct.
              ItemInfo tempItemInfo = MemberToItemInfo(mi, item.AccessPath, item.AccessRight, item.Alias,
                item.ItemID, operandID);
              Branch b = SplitStructToBranch(tempItemInfo, operandID);
              if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
              {
                sb._subBranches.Add(b);
              }
            }
            else
            {
              // Ein Structarray wird gefunden.
              ItemInfo tempItemInfo = MemberToItemInfo(mi, item.AccessPath, item.AccessRight, item.Alias,
                item.ItemID, operandID);
              for (int sge = tempItemInfo.FieldsOffset; sge < tempItemInfo.FieldsOffset + tempItemInfo.FieldSize; sge++)
              {
                ItemInfo tempItemInfo2 = new ItemInfo();
                tempItemInfo2.AccessPath = tempItemInfo.AccessPath;
                tempItemInfo2.AccessRight = tempItemInfo.AccessRight;
                tempItemInfo2.Alias = tempItemInfo.Alias + "[" + sge.ToString() + "]";
                tempItemInfo2.Comment = tempItemInfo.Comment;
                tempItemInfo2.DataType = tempItemInfo.DataType;
                tempItemInfo2.DisplayName = tempItemInfo.DisplayName + "[" + sge.ToString() + "]";
                tempItemInfo2.ItemID = tempItemInfo.ItemID + "[" + sge.ToString() + "]";
                tempItemInfo2.StructureName = tempItemInfo.StructureName;
                tempItemInfo2.Text = tempItemInfo.Text;
                tempItemInfo2.UnitClassDisplay = tempItemInfo.UnitClassDisplay;

                // Array von normalen Structs.
                Branch b = SplitStructToBranch(tempItemInfo2, operandID);
                if ((b._itemInfos.Count > 0) || (b._subBranches.Count > 0))
                {
                  sb._subBranches.Add(b);
                }
              }
            }
          }
          else
          {
            // Filterung beim Split.
            if (FilterItems)
            {
              // wenn filter nicht zutrifft
              if (IsMatch(item.Alias + "." + mi.Alias, Filter) != FilterCondition)
              {
                ItemInfo tempItemInfo = MemberToItemInfo(mi, item.AccessPath, item.AccessRight, item.Alias,
                  item.ItemID, operandID);
                sb._itemInfos.Add(tempItemInfo);
              }
            }
            else
            {
              // Normales Item dem Structbranch zufügen.
              ItemInfo tempItemInfo = MemberToItemInfo(mi, item.AccessPath, item.AccessRight, item.Alias,
                  item.ItemID, operandID);
              sb._itemInfos.Add(tempItemInfo);
            }
          }
        }
      }

      // Branch zurückgeben.
      return sb;
    }
    /// <summary>
    /// Liefert ein IteminfoObject für einen StructMemberInfoObject.
    /// </summary>
    /// <param name="member">MemberInfo object.</param>
    /// <param name="accessPath">AccessPath string for ItemInfo object.</param>
    /// <param name="accessRights">AccessRights value for ItemInfo object.</param>
    /// <param name="alias">Alias string for ItemInfo object.</param>
    /// <param name="itemID">ItemID string for ItemInfo object.</param>
    /// <param name="operandID">OperandID determines how ItemIDs are created.</param>
    /// <returns>ItemInfo object.</returns>
    private static ItemInfo MemberToItemInfo(MemberInfo member, string accessPath, AccessRights accessRights,
      string alias, string itemID, bool operandID)
    {
      ItemInfo tempItemInfo = new ItemInfo();

      tempItemInfo.AccessPath = accessPath;
      tempItemInfo.AccessRight = accessRights;
      tempItemInfo.Alias = alias + "." + member.Alias.Replace("\"", string.Empty);
      tempItemInfo.Comment = member.Comment;
      tempItemInfo.DataType = member.DataType;
      tempItemInfo.DisplayName = member.Alias.Replace("\"", string.Empty);
      tempItemInfo.FieldSize = member.FieldSize;
      tempItemInfo.FieldsOffset = member.FieldsOffset;

      // When an operandID lookup fails, the miss is only logged; ItemID stays unset and
      // UnitClassDisplay keeps its default.
      if (operandID)
      {
        if (_itemIDs.ContainsKey(alias + "." + member.Alias.Replace("\"", string.Empty)))
        {
          tempItemInfo.ItemID = _itemIDs[alias + "." + member.Alias.Replace("\"", string.Empty)];
          // UnitClassDisplay is set to "" rather than null, so array elements made from this item
          // take the lookup path in later splits as well.
          tempItemInfo.UnitClassDisplay = "";
        }
        else
        {
          LogMessages.CreateMessageLogEntry("Alias " + alias + "." + member.Alias.Replace("\"", string.Empty) + " not found in ItemIds", "MemberToItemInfo()");
        }
      }
      else
      {
        tempItemInfo.ItemID = itemID + "." + member.Alias;
      }

      tempItemInfo.StructureName = member.StructureName;
      tempItemInfo.Text = member.Text;
      tempItemInfo.Reserved = member.Reserved;
      return tempItemInfo;
    }
    /// <summary>
    /// Splits the items into array items if they contains an array.
    /// </summary>
    private static void SplitArrays()
    {
      List<ItemInfo> itemInfosFromRootBranch = new List<ItemInfo>();
      List<Branch> subBranchFromRootBranch = new List<Branch>();

      // Loop over the items.
      foreach (ItemInfo itemInfo in _rootBranch.Items)
      {
        // Arraytest.
        if ((itemInfo.FieldSize > 0) && (SplitItem(itemInfo)))
        {
          // Ein Iteminfoarray wird gefunden.
          for (int fieldNumber = itemInfo.FieldsOffset; fieldNumber < itemInfo.FieldsOffset + itemInfo.FieldSize; fieldNumber++)
          {
            // Ein Array von Iteminfos.
            ItemInfo tempItemInfo = new ItemInfo();
            tempItemInfo.AccessPath = itemInfo.AccessPath;
            tempItemInfo.AccessRight = itemInfo.AccessRight;
            tempItemInfo.Alias = itemInfo.Alias + "[" + fieldNumber.ToString() + "]";
            tempItemInfo.Comment = itemInfo.Comment;
            tempItemInfo.DataType = itemInfo.DataType;
            tempItemInfo.DisplayName = itemInfo.DisplayName + "[" + fieldNumber.ToString() + "]";
            if (itemInfo.UnitClassDisplay != null)
            {
              tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
            }
            else
            {
              tempItemInfo.ItemID = itemInfo.ItemID + "[" + fieldNumber.ToString() + "]";
            }
            tempItemInfo.SpsDataType = itemInfo.SpsDataType;
            tempItemInfo.StructureName = itemInfo.StructureName;
            tempItemInfo.Text = itemInfo.Text;
            tempItemInfo.UnitClassDisplay = itemInfo.UnitClassDisplay;
            // For strings, SpsDataType "X#n" carries the length after '#', and that length is
            // stored in FieldSize. Example: "STRING#80" gives FieldSize 80. A missing or
            // non-numeric part after '#' throws.
            if ((tempItemInfo.DataType == EvbevioDataTypes.AXWSTRING) && (tempItemInfo.SpsDataType != null) && (tempItemInfo.SpsDataType.Contains("#")))
            {
              string[] arrTemp = tempItemInfo.SpsDataType.Split(new char[] { '#' });
              tempItemInfo.FieldSize = int.Parse(arrTemp[1]);
            }
            // Die neue Iteminfo dem Roorbranchbranchcontainer zufügen.
            itemInfosFromRootBranch.Add(tempItemInfo);
          }
        }
        else
        {
          // Not-split strings also get their length in FieldSize, so FieldSize no longer means an
          // element count for them.
          if ((itemInfo.DataType == EvbevioDataTypes.AXWSTRING) && (itemInfo.SpsDataType != null) && (itemInfo.SpsDataType.Contains("#")))
          {
            string[] arrTemp = itemInfo.SpsDataType.Split(new char[] { '#' });
            itemInfo.FieldSize = int.Parse(arrTemp[1]);
          }
          // Das Normale Item dem Rootbranchcontainer zufügen.
          itemInfosFromRootBranch.Add(itemInfo);
        }
      }
      // Temporären Itembranch wieder als Branch dem Rootbranch zufügen.
      _rootBranch._itemInfos = itemInfosFromRootBranch;

      // Tasks abfragen.
      if (Tasks.Count == 0)
      {
        // Structs in Subbranches splitten.
        foreach (IBranch b in _rootBranch.Branches)
        {
          // Branch suchen, in dem die Suche gestartet werden soll.
          Branch subb = SplitBranchItems((Branch)b);

          // Branches in eine Liste stellen.
          if ((subb._itemInfos.Count > 0) || (subb._subBranches.Count > 0))
          {
            subBranchFromRootBranch.Add(subb);
          }
        }
      }
      else
      {
        // Alle Branches des Rootbranch.
        foreach (Branch rootBranch in _rootBranch.Branches)
        {
          if (Tasks.Contains(rootBranch.Name))
          {
            // Branch suchen, in dem die Suche gestartet werden soll.
            Branch subb = SplitBranchItems(rootBranch);

            // Branches in eine Liste stellen.
            if ((subb._itemInfos.Count > 0) || (subb._subBranches.Count > 0))
            {
              subBranchFromRootBranch.Add(subb);
            }
          }
        }
      }
      // Die Liste dem Rootbranch hinzufügen.
      _rootBranch._subBranches.Clear();
      foreach (Branch b in subBranchFromRootBranch)
      {
        _rootBranch._subBranches.Add(b);
      }
    }
    /// <summary>
    /// Splits an item with arrays into branches.
    /// </summary>
    /// <param name="branch">Branch to be scanned for arrays.</param>
    /// <returns>Structured branch.</returns>
    private static Branch SplitBranchItems(Branch branch)
    {
      List<ItemInfo> itemInfosFromSubBranch = new List<ItemInfo>();
      List<Branch> subBranchFromSubBranch = new List<Branch>();

      // Loop over the ItemInfos.
      foreach (ItemInfo itemInfo in branch.Items)
      {
        // Arraytest.
        if ((itemInfo.FieldSize > 0) && (SplitItem(itemInfo)))
        {
          // Ein Iteminfoarray wird gefunden.
          for (int fieldNumber = itemInfo.FieldsOffset; fieldNumber < itemInfo.FieldsOffset + itemInfo.FieldSize; fieldNumber++)
          {
            // Ein Array von Iteminfos.
            ItemInfo tempItemInfo = new ItemInfo();
            tempItemInfo.AccessPath = itemInfo.AccessPath;
            tempItemInfo.AccessRight = itemInfo.AccessRight;
            tempItemInfo.Alias = itemInfo.Alias + "[" + fieldNumber.ToString() + "]";
            tempItemInfo.Comment = itemInfo.Comment;
            tempItemInfo.DataType = itemInfo.DataType;
            tempItemInfo.DisplayName = itemInfo.DisplayName + "[" + fieldNumber.ToString() + "]";
            if (itemInfo.UnitClassDisplay != null)
            {
              tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
            }
            else
            {
              tempItemInfo.ItemID = itemInfo.ItemID + "[" + fieldNumber.ToString() + "]";
            }
            tempItemInfo.SpsDataType = itemInfo.SpsDataType;
            tempItemInfo.StructureName = itemInfo.StructureName;
            tempItemInfo.Text = itemInfo.Text;
            tempItemInfo.UnitClassDisplay = itemInfo.UnitClassDisplay;
            if ((tempItemInfo.DataType == EvbevioDataTypes.AXWSTRING) && (tempItemInfo.SpsDataType != null) && (tempItemInfo.SpsDataType.Contains("#")))
            {
              string[] arrTemp = tempItemInfo.SpsDataType.Split(new char[] { '#' });
              tempItemInfo.FieldSize = int.Parse(arrTemp[1]);
            }
            // Die neue Iteminfo dem Roorbranchbranchcontainer zufügen.
            itemInfosFromSubBranch.Add(tempItemInfo);
          }
        }
        else
        {
          if ((itemInfo.DataType == EvbevioDataTypes.AXWSTRING) && (itemInfo.SpsDataType != null) && (itemInfo.SpsDataType.Contains("#")))
          {
            string[] arrTemp = itemInfo.SpsDataType.Split(new char[] { '#' });
            itemInfo.FieldSize = int.Parse(arrTemp[1]);
          }
          // Das Normale Item dem temporären Branchcontainer zufügen.
          itemInfosFromSubBranch.Add(itemInfo);
        }
      }
      // Temporären Branch wieder als Branch dem Rootbranch zufügen.
      branch._itemInfos = itemInfosFromSubBranch;

      // Alle Branches des Rootbranch.
      foreach (IBranch b in branch._subBranches)
      {
        Branch subb = SplitBranchItems((Branch)b);

        // Branches in eine Liste stellen.
        if ((subb._itemInfos.Count > 0) || (subb._subBranches.Count > 0))
        {
          subBranchFromSubBranch.Add(subb);
        }
      }
      // Die Liste dem temporären Rootbranch hinzufügen.
      branch._subBranches.Clear();
      foreach (Branch b in subBranchFromSubBranch)
      {
        branch._subBranches.Add(b);
      }
      // Branch zurückgeben.
      return branch;
    }
    /// <summary>
    /// Überprüft ob der ItemInfo eine 1..n Iteminfoliste enthält.
    /// </summary>
    /// <param name="ii">tu prüfende ItemInfo</param>
    /// <returns>Gibt true oder false zurück.</returns>
    private static bool SplitItem(ItemInfo ii)
    {
      if (SplitArray || ii.FieldsOffset != 0)
      {
        return true;
      }
      if ((ii.DataType == EvbevioDataTypes.AXWSTRING) && (ii.Reserved == null))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Splits the structarray into basestruct arrays.
    /// </summary>
    private static void SplitStructArrays()
    {
      List<StructureInfo> filteredStructs = new List<StructureInfo>();

      // Alle Structs der Liste holen.
      foreach (StructureInfo st in _structures)
      {
        // Liste von Memberinfos.
        List<MemberInfo> tempMemberInfos = new List<MemberInfo>();

        // Alle Memberinfos holen.
        foreach (MemberInfo mi in st.Members)
        {
          // StructMbr.
          // Arraytest.
          if ((mi.FieldSize > 0) && (SplitMember(mi)))
          {
            // Ein StructuremberArray wird gefunden.
            for (int fSize = mi.FieldsOffset; fSize < mi.FieldsOffset + mi.FieldSize; fSize++)
            {
              MemberInfo tempMemberInfo = new MemberInfo();

              // An alias of the form "name#type" keeps its suffix after the index, e.g.
              // "Text#STRING" becomes "Text[2]#STRING".
              if (mi.Alias.Contains("#"))
              {
                string[] arrTemp = mi.Alias.Split(new char[] { '#' });
                tempMemberInfo.Alias = arrTemp[0] + "[" + fSize.ToString() + "]#" + arrTemp[1];
              }
              else if ((mi.DataType == EvbevioDataTypes.AXWSTRING) && (st.OrderByOffset.HasValue) && (!mi.SpsDataType.Contains("#")))
              {
                tempMemberInfo.Alias = mi.Alias + "[" + fSize.ToString() + "]#" + mi.SpsDataType.Replace("#", string.Empty);
              }
              else
              {
                tempMemberInfo.Alias = mi.Alias + "[" + fSize.ToString() + "]";
              }
              tempMemberInfo.Comment = mi.Comment;
              // Only BLOCK elements are retyped, to HARDWARE when IsSymbolic is false. This
              // changes what GetMemberOffset sees for later calls.
              if (mi.DataType != EvbevioDataTypes.BLOCK)
              {
                tempMemberInfo.DataType = mi.DataType;
              }
              else
              {
                if (!IsSymbolic)
                {
                  tempMemberInfo.DataType = EvbevioDataTypes.HARDWARE;
                }
                else
                {
                  tempMemberInfo.DataType = EvbevioDataTypes.BLOCK;
                }
              }
              tempMemberInfo.MemberID = mi.MemberID + "[" + fSize.ToString() + "]";
              tempMemberInfo.SpsDataType = mi.SpsDataType;
              tempMemberInfo.StructureName = mi.StructureName;
              tempMemberInfo.Text = mi.Text;
              if (st.OrderByOffset.HasValue)
              {
                KeyValuePair<int, int> memberOffset = GetMemberOffset(mi, fSize);
                tempMemberInfo.Offset = memberOffset.Key;
                tempMemberInfo.BitNumber = memberOffset.Value;
              }
              if ((tempMemberInfo.DataType == EvbevioDataTypes.AXWSTRING) && (tempMemberInfo.SpsDataType != null)
                && (tempMemberInfo.SpsDataType.Contains("#")))
              {
                string[] arrTemp = tempMemberInfo.SpsDataType.Split(new char[] { '#' });
                tempMemberInfo.FieldSize = int.Parse(arrTemp[1]);
              }
              // Das Memberinfo der Member-Info-Liste zufügen.
              tempMemberInfos.Add(tempMemberInfo);
            }
          }
          else
          {
            if (mi.DataType == EvbevioDataTypes.AXWSTRING)
            {
              if (st.OrderByOffset.HasValue && !mi.Alias.Contains("#") && !string.IsNullOrEmpty(mi.SpsDataType))
              {
                // Offset-ordered string members get their SPS type appended as "#type" to the
                // alias. Later split steps rely on this to keep the suffix after the index.
                mi.Alias = mi.Alias + "#" + mi.SpsDataType.Replace("#", string.Empty);
              }
              if (mi.SpsDataType != null && mi.SpsDataType.Contains("#"))
              {
                string[] arrTemp = mi.SpsDataType.Split(new char[] { '#' });
                if (arrTemp.Length > 1)
                {
                  mi.FieldSize = int.Parse(arrTemp[1]);
                }
              }
            }
            // Das Normale Memberinfo der Member-Info-Liste zufügen.
            tempMemberInfos.Add(mi);
          }
        }

        if (!st.OrderByOffset.HasValue)
        {
          for (int i = 0; i < tempMemberInfos.Count; i++)
          { 
            tempMemberInfos[i].Offset = i;
          }
        }

        // Eine neue Strukturinfo anlegen.
        st.Members = tempMemberInfos.ToArray();
        st.OrderByOffset = null;
        filteredStructs.Add(st);
      }
      _structures = filteredStructs;
    }
    /// <summary>
    /// Calculates Offset and if BOOL/BITFIELD 32/8 Bit Number for symbolic RaldeRen Structs.
    /// </summary>
    /// <param name="member">Member struct.</param>
    /// <param name="i">Index to the element.</param>
    /// <returns>Offset and Bitnumber.</returns>
    private static KeyValuePair<int,int> GetMemberOffset(MemberInfo member, int i)
    {
      int idx = i - member.FieldsOffset;
      int offset = 0;
      int bitOffset = 0;
      switch (member.DataType)
      {
        case EvbevioDataTypes.BLOCK:
        case EvbevioDataTypes.HARDWARE:
          {
            // Multiplying by 0.125 and casting truncates, so this equals integer division by 8 for
            // non-negative values. BitNumber must have a value, or .Value throws.
            offset = member.Offset + (int)((member.BitNumber.Value + idx) * 0.125);
            bitOffset = (member.BitNumber.Value + idx) % 8;
            break;
          }
        case EvbevioDataTypes.AXWDATE:
          {              
            // The alias must hold a '#' with a type name after it, or sdt[1] throws
            // IndexOutOfRangeException.
            string[] sdt = member.Alias.Split(new char[] { '#' });
            switch (sdt[1].ToUpper())
            {
              case "DATE":
                {
                  offset = member.Offset + (2 * idx);
                  break;
                }
              case "DATE_AND_TIME":
                {
                  offset = member.Offset + (8 * idx);
                  break;
                }
              default:
                {
                  offset = member.Offset + (4 * idx);
                  break;
                }
            }
            break;
          }                
        case EvbevioDataTypes.AXWBYTE:
        case EvbevioDataTypes.AXWSINT:
          {
            offset = member.Offset + (1 * idx);
            break;
          }
        case EvbevioDataTypes.AXWINT:
        case EvbevioDataTypes.AXWWORD:
          {
            offset = member.Offset + (2 * idx);
            break;
          }
        case EvbevioDataTypes.AXWDINT:
        case EvbevioDataTypes.AXWDWORD:
        case EvbevioDataTypes.AXWTIME:
          {
            offset = member.Offset + (4 * idx);
            break;
          }
        case EvbevioDataTypes.AXWLREAL:
          {
            offset = member.Offset + (8 * idx);
            break;
          }
        case EvbevioDataTypes.AXWSTRING:
          {
            string[] sdt = member.SpsDataType.Split(new char[] { '#' });
            int spsDataType = int.Parse(sdt[1]) + 2;
            offset = member.Offset + (spsDataType + (spsDataType % 2)) * idx;
            break;
          }
        case EvbevioDataTypes.KOID:
          {
            foreach (StructureInfo si in _structures)
            {
              if (si.Name == member.StructureName)
              {
                // A matched struct must have an int stored in Reserved; if it does not, the cast
                // or .Value throws. An unknown struct type leaves the offset at 0.
                offset = member.Offset + (((int?)si.Reserved).Value * idx);
                break;
              }
            }
            break;
          }
        case EvbevioDataTypes.XINT2:
        case EvbevioDataTypes.SINT2:
        case EvbevioDataTypes.XINT4:
        case EvbevioDataTypes.SINT4:
        case EvbevioDataTypes.REAL:
        case EvbevioDataTypes.LREAL:
        default:
          break;
      }

      return new KeyValuePair<int, int>(offset, bitOffset);
    }
    /// <summary>
    /// Überprüft ob es sich um einen 1..n Strukturlistenmember handelt.
    /// </summary>
    /// <param name="mi">zu prüfender StructuremberInfo</param>
    /// <returns>Gibt true oder false zurück.</returns>
    private static bool SplitMember(MemberInfo mi)
    {
      if (SplitArray)
      {
        return true;
      }
      else 
      {
        if (mi.FieldsOffset != 0)
        {
          if (IsSymbolic)
          {
            return true;
          }
          return false;
        }
        else
        {
          if ((mi.DataType == EvbevioDataTypes.AXWSTRING) && (mi.Reserved == null))
          {
            return true;
          }
          return false;
        }
      }
    }

    /// <summary>
    /// Splits the multiple dimensional branch items.
    /// </summary>
    private static void SplitMultipleItems()
    {
      List<ItemInfo> rootBranchInfos = new List<ItemInfo>();
      List<Branch> branches = new List<Branch>();
      try
      {
        // Items durchgehen.
        foreach (ItemInfo ii in _rootBranch.Items)
        {
          ReservedInfo reservedInfo = ii.Reserved as ReservedInfo;
          if ((reservedInfo != null) && (reservedInfo.MatrixInfo != null))
          {
            // Ein Arrayiteminfo wird gefunden.
            foreach (string longIndex in GetMultiDimIndex(reservedInfo.MatrixInfo))
            {
              // Ein Array von Iteminfos.
              ItemInfo tempItemInfo = new ItemInfo();
              tempItemInfo.AccessPath = ii.AccessPath;
              tempItemInfo.AccessRight = ii.AccessRight;
              tempItemInfo.Alias = ii.Alias + longIndex;
              tempItemInfo.Comment = ii.Comment;
              tempItemInfo.DataType = ii.DataType;
              tempItemInfo.DisplayName = ii.DisplayName + longIndex;
              if (ii.UnitClassDisplay != null)
              {
                // Lookups by alias need the keys from CreateItemIDs; a missing key throws and ends
                // up in the catch below.
                tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
              }
              else
              {
                tempItemInfo.ItemID = ii.ItemID + longIndex;
              }
              tempItemInfo.SpsDataType = ii.SpsDataType;
              tempItemInfo.StructureName = ii.StructureName;
              tempItemInfo.Text = ii.Text;
              tempItemInfo.UnitClassDisplay = ii.UnitClassDisplay;
              // Die neue Iteminfo dem Rootbranchcontainer zufügen.
              rootBranchInfos.Add(tempItemInfo);
            }
          }
          else
          {
            rootBranchInfos.Add(ii);
          }
        }

        // Temporären Itembranch wieder als Branch dem Rootbranch zufügen.
        _rootBranch._itemInfos = rootBranchInfos;

        // Structs in Subbranches splitten.
        foreach (IBranch b in _rootBranch.Branches)
        {
         Branch subBranch = SplitMultipleBranchItems((Branch)b);
         branches.Add(subBranch);
        }

        // Die Liste dem Rootbranch hinzufügen.
        _rootBranch._subBranches.Clear();
        foreach (Branch b in branches)
        {
          _rootBranch._subBranches.Add(b);
        }
      }
      catch (Exception x)
      {
        LogMessages.CreateErrorLogEntry(x, "XmlParser.Parse()", x.Message + ": " + x.GetType());
      }
    }
    /// <summary>
    /// Splits the multidimensional arrays into branches.
    /// </summary>
    /// <param name="branch">Branch to be scanned for arrays.</param>
    /// <returns>Structured branch.</returns>
    private static Branch SplitMultipleBranchItems(Branch branch)
    {
      List<ItemInfo> branchInfos = new List<ItemInfo>();
      List<Branch> branches = new List<Branch>();

      // Loop over the ItemInfos.
      foreach (ItemInfo itemInfo in branch.Items)
      {
        // Arraytest.
        ReservedInfo reservedInfo = itemInfo.Reserved as ReservedInfo;
        if ((reservedInfo != null) && (reservedInfo.MatrixInfo != null))
        {
          // Ein mehrdimensionales Iteminfoarray wird gefunden.
          List<string> longIndizes = GetMultiDimIndex(reservedInfo.MatrixInfo);
          if (longIndizes.Count == 0)
          {
            LogMessages.CreateMessageLogEntry(GetTextParams("ArrayErrorItem", itemInfo.Alias), "BrowserHelper.SplitMultipleBranchItems()");
          }
          foreach (string longIndex in longIndizes)
          {
            // Ein Array von Iteminfos.
            ItemInfo tempItemInfo = new ItemInfo();
            tempItemInfo.AccessPath = itemInfo.AccessPath;
            tempItemInfo.AccessRight = itemInfo.AccessRight;
            tempItemInfo.Alias = itemInfo.Alias + longIndex;
            tempItemInfo.Comment = itemInfo.Comment;
            tempItemInfo.DataType = itemInfo.DataType;
            tempItemInfo.DisplayName = itemInfo.DisplayName + longIndex;
            if (itemInfo.UnitClassDisplay != null)
            {
              tempItemInfo.ItemID = _itemIDs[tempItemInfo.Alias];
            }
            else
            {
              tempItemInfo.ItemID = itemInfo.ItemID + longIndex;
            }
            tempItemInfo.SpsDataType = itemInfo.SpsDataType;
            tempItemInfo.StructureName = itemInfo.StructureName;
            tempItemInfo.Reserved = itemInfo.Reserved;
            tempItemInfo.Text = itemInfo.Text;
            tempItemInfo.UnitClassDisplay = itemInfo.UnitClassDisplay;
            // Die neue Iteminfo dem Branchcontainer zufügen.
            branchInfos.Add(tempItemInfo);
          }
        }
        else
        {
          branchInfos.Add(itemInfo);
        }
      }

      // Temporären Branch wieder als Branch dem Rootbranch zufügen.
      branch._itemInfos = branchInfos;
      // Structs in Subbranches splitten.
      foreach (IBranch b in branch._subBranches)
      {
        Branch subBranch = SplitMultipleBranchItems((Branch)b);
        branches.Add(subBranch);
      }

      // Die Liste dem temporären Branch hinzufügen.
      branch._subBranches.Clear();
      foreach (Branch b in branches)
      {
        branch._subBranches.Add(b);
      }

      return branch;
    }
    /// <summary>
    /// Splits the structarray into multiple dimensional basestruct arrays.
    /// </summary>
    private static void SplitMultipleStructMembers()
    {
      List<StructureInfo> structs = new List<StructureInfo>();

      // Alle Structs der Liste holen.
      foreach (StructureInfo st in _structures)
      {
        StructureInfo tempStruct = new StructureInfo();
        // Liste von Memberinfos.
        List<MemberInfo> tempMemberInfos = new List<MemberInfo>();

        // Alle Memberinfos holen.
        foreach (MemberInfo mi in st.Members)
        {
          // Structmember.
          ReservedInfo reservedInfo = mi.Reserved as ReservedInfo;
          if ((reservedInfo != null) && (reservedInfo.MatrixInfo != null))
          {
            List<MemberInfo> tempMemberInfos2 = new List<MemberInfo>();
            // Ein Structuremberinfoarray wird gefunden.
            List<string> longIndizes = GetMultiDimIndex(reservedInfo.MatrixInfo);
            int index = 0;
            if (longIndizes.Count == 0)
            {
              LogMessages.CreateMessageLogEntry(GetTextParams("ArrayErrorMember", st.Name + "." + mi.Alias), "BrowserHelper.SplitMultipleStructMembers()");
            }
            foreach (string longIndex in longIndizes)
            {
              MemberInfo tempMemberInfo = new MemberInfo();

              if (mi.Alias.Contains("#"))
              {
                string[] arrTemp = mi.Alias.Split(new char[] { '#' });
                tempMemberInfo.Alias = arrTemp[0] + longIndex + "#" + arrTemp[1];
              }
              else
              {
                tempMemberInfo.Alias = mi.Alias + longIndex;
              }
              tempMemberInfo.Comment = mi.Comment;
              tempMemberInfo.DataType = mi.DataType;
              tempMemberInfo.MemberID = mi.MemberID + longIndex;
              tempMemberInfo.SpsDataType = mi.SpsDataType;
              tempMemberInfo.StructureName = mi.StructureName;
              tempMemberInfo.Reserved = mi.Reserved;
              tempMemberInfo.Text = mi.Text;

              if (st.OrderByOffset.HasValue)
              {
                // Here index counts from 0 across the flattened indexes, while GetMemberOffset
                // subtracts FieldsOffset from it, so FieldsOffset is added first.
                KeyValuePair<int, int> memberOffset = GetMemberOffset(mi, mi.FieldsOffset + index);
                tempMemberInfo.Offset = memberOffset.Key;
                tempMemberInfo.BitNumber = memberOffset.Value;
              }
              index += 1;

              // Das Memberinfo der Member-Info-Liste zufügen.
              tempMemberInfos2.Add(tempMemberInfo);
            }
            tempMemberInfos.AddRange(tempMemberInfos2);
          }
          else
          {
            // Das Normale Memberinfo der Member-Info-Liste zufügen.
            tempMemberInfos.Add(mi);
          }
        }

        // Eine neue Strukturinfo anlegen.
        tempStruct.Name = st.Name;
        tempStruct.OrderByOffset = st.OrderByOffset;
        tempStruct.Reserved = st.Reserved;
        if (!st.OrderByOffset.HasValue)
        {
          for (int idx = 0; idx < tempMemberInfos.Count; idx++)
          {
            tempMemberInfos[idx].Offset = idx;
          }
        }
        tempStruct.Members = tempMemberInfos.ToArray();
        structs.Add(tempStruct);
      }
      _structures = structs;
    }

    #endregion
    #region BranchModifycation-Methoden...
    /// <summary>
    /// Checks every structure for a cycle of nested struct types. Each cycle is logged, and one
    /// generic exception is thrown at the end, so every loop gets logged before the exception stops
    /// the caller.
    /// </summary>
    public static void DetectStructureLoops(List<StructureInfo> structures)
    {
      bool detected = false;
      foreach (StructureInfo si in structures)
      {
        if (DetectStructureLoop(new List<string>() { si.Name }, si, structures))
        {
          detected = true;
        }
      }

      if (detected)
      {
        throw new System.Exception("LoopException");
      }
    }

    /// <summary>
    /// Depth-first walk along struct-typed members. names holds the current path of type names; a
    /// member whose StructureName is already on the path closes a loop. An unknown subtype (null)
    /// ends the walk without a loop.
    /// </summary>
    private static bool DetectStructureLoop(List<string> names, StructureInfo structure, List<StructureInfo> structures)
    {
      if (structure == null)
      {
        return false;
      }

      bool detected = false;

      foreach (MemberInfo member in structure.Members)
      {
        // The test runs for every member, not only struct members. For any other member the
        // StructureName would have to equal a path entry to count as a loop, and only struct
        // members are followed further below.
        if (names.Contains(member.StructureName))
        {
          detected = true;
          int idxOfMember = names.IndexOf(member.StructureName);
          string structs = structure.Name;

          // The logged chain starts at the current structure, followed by the path from the first
          // repeated type. Example: path A, B and a member of type A in B gives "B -> A -> B".
          for (int i = idxOfMember; i < names.Count; i++)
          {
            structs += " -> " + names[i];
          }

          LogMessages.CreateErrorLogEntry(new Exception("StructureLoopExeption"), "BrowserHelper.DetectStructureLoops()", GetTextParams("Loop", structs));
          break;
        }

        if (member.DataType == EvbevioDataTypes.KOID)
        {
          StructureInfo subStruct = structures.Find(structureInfo => member.StructureName == structureInfo.Name);
          // The name is pushed before the recursive call and popped after it, so sibling members
          // see the same path. List.Remove drops the first matching entry, which is this one only
          // because a repeated name has already been caught as a loop above.
          names.Add(member.StructureName);
          detected = DetectStructureLoop(names, subStruct, structures);
          names.Remove(member.StructureName);

          // The result of the last struct member overwrites detected, so the loop must stop at the
          // first hit. Otherwise a later member without a loop would reset it to false.
          if (detected)
          {
            break;
          }
        }
      }

      return detected;
    }
    /// <summary>
    /// Get ItemCount for Branch.
    /// </summary>
    /// <param name="branch">Branch that should be counted.</param>
    /// <param name="structures">StructureList used for Structs.</param>
    /// <returns>Value of Itemcount.Max:Int64Max</returns>
    private static long GetBranchItemCount(Branch branch, List<StructureInfo> structures)
    {
      long itemCount = 0;

      foreach (ItemInfo ii in branch._itemInfos)
      {
        if (ii.DataType == EvbevioDataTypes.KOID)
        {
          if (ii.FieldSize == 0)
          {
            // Here Reserved is cast to string as a range text such as "0-1;0-2", unlike the split
            // methods, which read it as ReservedInfo. A Reserved of any other type makes the cast
            // throw.
            if (ii.Reserved != null)
            {
              List<string> longIndex = GetMultiDimIndex((string)ii.Reserved);
              itemCount += longIndex.Count * GetStructMemberCount(ii.StructureName, structures);
            }
            else
            {
              itemCount += GetStructMemberCount(ii.StructureName, structures);
            }
          }
          else
          {
            itemCount += ii.FieldSize * GetStructMemberCount(ii.StructureName, structures);
          }
        }
        else if (ii.FieldSize == 0)
        {
          if (ii.Reserved != null)
          {
            List<string> longIndex = GetMultiDimIndex((string)ii.Reserved);
            itemCount += longIndex.Count;
          }
          else
          {
            itemCount += 1;
          }
        }
        else
        {
          itemCount += ii.FieldSize;
        }
      }

      foreach (Branch b in branch._subBranches)
      {
        itemCount += GetBranchItemCount(b, structures);
      }

      return itemCount;
    }
    /// <summary>
    /// Gets structmembercount for given structname
    /// </summary>
    /// <param name="structName">Structname.</param>
    /// <param name="structures">List of structuredata.</param>
    /// <returns>StructMemberCount.</returns>
    private static long GetStructMemberCount(string structName, List<StructureInfo> structures)
    {
      StructureInfo structWithName = structures.Find(x => x.Name == structName);

      if (structWithName == null)
      {
        return 0;
      }

      long itemCount = 0;
      foreach (MemberInfo memberInfo in structWithName.Members)
      {
        if (memberInfo.DataType == EvbevioDataTypes.KOID)
        {
          if (memberInfo.FieldSize == 0)
          {
            if (memberInfo.Reserved != null)
            {
              List<string> longIndex = GetMultiDimIndex((string)memberInfo.Reserved);
              itemCount += longIndex.Count * GetStructMemberCount(memberInfo.StructureName, structures);
            }
            else
            {
              itemCount += GetStructMemberCount(memberInfo.StructureName, structures);
            }
          }
          else
          {
            itemCount += memberInfo.FieldSize * GetStructMemberCount(memberInfo.StructureName, structures);
          }
        }
        else if (memberInfo.FieldSize == 0)
        {
          if (memberInfo.Reserved != null)
          {
            List<string> longIndex = GetMultiDimIndex((string)memberInfo.Reserved);
            itemCount += longIndex.Count;
          }
          else
          {
            itemCount += 1;
          }
        }
        else
        {
          itemCount += memberInfo.FieldSize;
        }
      }

      // Structures with more than 50000 leaves are only logged; the count is still returned in
      // full.
      if (itemCount > 50000)
      {
        LogMessages.CreateMessageLogEntry("Die Struktur " + structName + " enthält " + itemCount + " Mitglieder", "BrowserHelper.GetStructMemberCount()");
      }
      return itemCount;
    }
    /// <summary>
    /// Sortiert den übergebenen Branch nach Name - Items und Branches.
    /// </summary>
    /// <param name="branch">Branch, der geordnet werden soll.</param>
    private static void SortBranch(Branch branch)
    {
      ItemInfoComparer comparer1 = new ItemInfoComparer();
      BranchComparer comparer2 = new BranchComparer();

      branch._itemInfos.Sort(comparer1);
      branch._subBranches.Sort(comparer2);

      foreach (IBranch subBranch in branch._subBranches)
      {
        SortBranch((Branch)subBranch);
      }
    }
    /// <summary>
    /// Mergt die Branches derselben Ebene miteinander. Bsp: Aus zwei Branches Basetype entsteht ein Branch.
    /// </summary>
    /// <param name="branches">Branchcontainer, dessen Branches gemerged werden sollen.</param>
    /// <returns>Den gemergten oder ollen Branchcontainer.</returns>
    private static List<IBranch> MergeBranches(List<IBranch> branches)
    {
      List<IBranch> branchList = new List<IBranch>();
      List<string> parsedNames = new List<string>();

      for (int i = 0; i < branches.Count; i++)
      {
        Branch brw = (Branch)branches[i];
        bool merged = false;

        for (int j = i; j < branches.Count; j++)
        {
          Branch subBrw = (Branch)branches[j];

          // Wenn der erste i-te Branch und der zweite j-te Branch nicht identisch sind und den gleichen Namen haben,
          // wurden diese zwei Branches nicht bereits bearbeitet, dann sollen sie gemerged werden.
          if ((i != j) && (brw.Name == subBrw.Name) && (!parsedNames.Contains(subBrw.Name)))
          {
            brw._itemInfos.AddRange(subBrw._itemInfos);
            brw._subBranches.AddRange(subBrw._subBranches);
            merged = true;
          }
        }

        // The sub-branches collected from all duplicates are merged once.
        if (merged)
        {
          brw._subBranches = MergeBranches(brw._subBranches);
        }

        // Wenn der überprüfte Branch im Merge-Methodenaufruf nicht bereits bearbeitet wurde, muss er dieser geändert
        // hinzugefügt werden. Beispiel: Eingabe Branches "Basetype.AXTS" und "Basetype". Ausgabe Branch: "Basetype".
        // Wichtig für die Items-Liste.
        if (!parsedNames.Contains(brw.Name))
        {
          branchList.Add(brw);
          parsedNames.Add(brw.Name);
        }
      }
      return branchList;
    }
    /// <summary>
    /// Build FullBranchNames for clean search
    /// </summary>
    /// <param name="parentName">Fullname of parent Branch for first call.</param>
    /// <param name="branch">Branch that should be modified.</param>
    /// <returns>Branch that is modified by the "specialfilter".</returns>
    private static Branch BuildFullBranchNames(string parentName, Branch branch)
    {
      // Listen für ItemInfos und Branches.
      Branch filteredBranch = new Branch(branch.Parent, branch.Name);
      List<IBranch> tempList = new List<IBranch>();

      // Branches am AB Brw-Branch prüfen
      foreach (Branch brwsubBranch in branch._subBranches)
      {
        // Fullname zusammenstellen.
        string fullName = parentName + "." + brwsubBranch.Name;
        // seperat durchgereichter rekursiv Filter.
        Branch filteredNodesBranch = BuildFullBranchNames(fullName, brwsubBranch);
        filteredNodesBranch.FullName = fullName;
        tempList.Add(filteredNodesBranch);
      }
      // Dem neuen Branch seine Itemlisten und Subbrach-Listen zuordnen.
      filteredBranch._subBranches.AddRange(tempList);
      filteredBranch._itemInfos.AddRange(branch._itemInfos);
      // Branch zurückgeben.
      return filteredBranch;
    }
    #endregion
    #region Indexerstellung Multidemensionaler Branch Items...
    /// <summary>
    /// Decodes the OPCUA-array range and returns the multiple dimension indexes as list of strings.
    /// </summary>
    /// <param name="arrDim">Array string with start and end counters of multiple dimensions separated
    /// by ';'</param>
    /// <returns>List of strings with each dimension as own string.</returns>
    /// Number of dimensions can be arbitrary.
    public static List<string> GetMultiDimOPCUAIndex(string arrDim)
    {
      List<string> index = new List<string>();
      //PLC Datatypes to store ranges for each dimension.
      List<Range> rangeDims;
      //Typeparts for each dimension.
      string[] typeParts = arrDim.Split(';');

      try
      {
        rangeDims = new List<Range>();
        //  walk trough the dimensions
        foreach (string typePart in typeParts)
        {
          Range tempRangeDim = new Range();
          //Min, Max seperator
          string[] minMaxIndex = typePart.Split('.');
          tempRangeDim.Min = int.Parse(minMaxIndex[0]);
          tempRangeDim.Max = int.Parse(minMaxIndex[1]);
          //Intitialize running variable with Min value
          tempRangeDim.Counter = tempRangeDim.Min;
          //Add Range to the range list for each dimension
          rangeDims.Add(tempRangeDim);
        }

        //Do while one dimension Counters are smaller or equal than the Max counter
        do
        {
          string strIndex = GetCounters(rangeDims);
          index.Add(strIndex);
        }
        while (IncCounters(rangeDims));
      }
      catch
      {
        return new List<string> ();
      }

      return index;
    }

    /// <summary>
    /// Decodes the RaldeRen array range and returns the multiple dimension indexes as list of strings.
    /// </summary>
    /// <param name="arrDim">Array string with start and end counters of multiple dimensions separated
    /// by ';'</param>
    /// <returns>List of strings with each dimension as own string.</returns>
    /// Number of dimensions can be arbitrary.
    public static List<string> GetMultiDimIndex(string arrDim)
    {
      List<string> index = new List<string>();
      //PLC Datatypes to store ranges for each dimension.
      List<Range> rangeDims;
      //Typeparts for each dimension.
      string[] typeParts = arrDim.Split(';');
      //RaldeRen index: 0-1
      try
      {
        rangeDims = new List<Range>();
        //  walk trough the dimensions
        foreach (string typePart in typeParts)
        {
          Range tempRangeDim = new Range();
          //Min, Max seperator
          string[] minMaxIndex = typePart.Split('-');
          tempRangeDim.Min = int.Parse(minMaxIndex[0]);
          tempRangeDim.Max = int.Parse(minMaxIndex[1]);
          //Intitialize running variable with Min value
          tempRangeDim.Counter = tempRangeDim.Min;
          //Add Range to the range list for each dimension
          rangeDims.Add(tempRangeDim);
        }

        //  Do while one dimension Counters are smaller or equal than the Max counter
        do
        {
          string strIndex = GetCounters(rangeDims);
          index.Add(strIndex);
        }
        while (IncCounters(rangeDims));
      }
      catch
      {
        return new List<string>();
      }

      //  string confrom sorting
      NaturalStringComparer sorter = new NaturalStringComparer();
      index.Sort(sorter);

      return index;
    }

    /// <summary>
    /// Get multidimensional counter value for current dimension Counters
    /// </summary>
    /// <param name="ranges">Multidimensional counters</param>
    /// <returns></returns>
    /// Example: ranges(0) = 99, ranges(1) = 77 -> Returns "[99,77]".
    private static string GetCounters(List<Range> ranges)
    {
      StringBuilder arrayCounters = new StringBuilder();
      arrayCounters.Append("[");
      foreach (Range d in ranges)
      {
        arrayCounters.Append(d.Counter);
        arrayCounters.Append(",");
      }
      //  Remove last char ','
      arrayCounters.Remove(arrayCounters.Length - 1, 1);
      arrayCounters.Append("]");

      return arrayCounters.ToString();
    }

    /// <summary>
    /// Increase Dimension Counters.
    /// </summary>
    /// <param name="ranges">Multidimemsional Counters</param>
    /// <returns>if ranges contains value. Overflow test.</returns>
    private static bool IncCounters(List<Range> ranges)
    {
      // Bool telling if ranges contain a value
      bool rangeIsFilled = true;
      //  walk trough the range dimension
      foreach (Range d in ranges)
      {
        //  Increase last dimension if counter smaller than Max
        if (d.Counter < d.Max)
        {
          d.Counter += 1;
          return true;
        }

        // Set Dimension to Min
        d.Counter = d.Min;
        rangeIsFilled = false;
        //Last dimension reached
      }
      // Only reached when every dimension wrapped, so the loop ends with all counters back at Min.
      // The value is true only for an empty list, which cannot occur because Split always yields
      // at least one part.
      return rangeIsFilled;
    }
    #endregion
  }
}
