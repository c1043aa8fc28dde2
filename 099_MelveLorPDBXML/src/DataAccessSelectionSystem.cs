/*
 * Builds read-only selection tables from the project XML for an editor: data items, external
 * channels, structure members and multiplexer items. Each table is rebuilt from XPath queries
 * against the project document every time GetElements asks for one, so nothing is cached except
 * the channel name list. The type, access right and device filters are held in fields, exchanged
 * as a one-row table through GetParameter and SetParameter, and turned into XPath predicates when
 * items or structure members are queried. Device IDs are positions in the channel name list, so
 * GetChannels must fill it before any device ID is converted back to a channel name.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using System.Collections.Generic;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML;

internal class DataAccessSelectionSystem : SystemBase, ISystem
{

    /// <summary>
    /// Key shared by the root node and every sub node created in InitializeGroups, tying them to
    /// this system.
    /// </summary>
    private const string ROOTNODE_KEY = "MainDataAccessSelection";
    private DBConnectXML _dbConnect;

    #region " ISystem Implementation "
    public override SystemTypes SystemType => SystemTypes.ConfigSystem;

    public override bool IsVisible => false;

    #endregion
    #region " Properties "

    /// <summary>
    /// Selectable data type entries; only entries whose Selected flag is set end up in the type
    /// predicate built by CreateTypeFilterString.
    /// </summary>
    private TypeFilterCollection _typeFilterCollection = new ();
    /// <summary>
    /// NotDefined means no access right predicate is added to the item query.
    /// </summary>
    private AccessRights _accessRightFilter = AccessRights.NotDefined;
    /// <summary>
    /// -1 means no channel restriction; any other value is an index into _channelNames, where 0 is
    /// the "Intern" entry.
    /// </summary>
    private int _deviceIDFilter = -1;

    #endregion

    #region " Constructors "

    /// <summary>
    /// The three DBParameters registered on the root use the same defaults as the filter fields, so
    /// the root reports the unfiltered state until SetParameter changes the fields.
    /// </summary>
    public DataAccessSelectionSystem (DBConnectXML dbConnect) : base()
    {
      _dbConnect = dbConnect;
      _resTexts = new ResourceHelper("Resources.DataAccess", _dbConnect.ProjectInfo.LCID);
      _systemRoot = new RootNode(this.SystemType, "DataAccessSelectionSystem", ROOTNODE_KEY);
      _systemRoot.DBParameters.Add("TypeFilter", new DBParameter(new TypeFilterCollection()));
      _systemRoot.DBParameters.Add("AccessRightFilter", new DBParameter(AccessRights.NotDefined));
      _systemRoot.DBParameters.Add("DeviceIDFilter", new DBParameter(-1));
      CreateFilterValues();
    }

    #endregion

    #region " Node Creation "

    public override void InitializeGroups ()
    {

      // The guard keeps repeated calls from adding the four selection nodes a second time.
      if (_initialized) return;

      Node node = new(this.SystemType, NodeTypes.DataAccessSelection_Items, "Items", "ItemSelectionNode", ROOTNODE_KEY)
      {
        Symbol = "icoDataAccessEditor",
        Functions = EditFunctions.Select
      };
      _systemRoot.AddSubNode(node);

      node = new Node(this.SystemType, NodeTypes.DataAccessSelection_Channels, "Channels", "ChannelSelectionNode", ROOTNODE_KEY)
      {
        Symbol = "icoDataAccessDevice",
        Functions = EditFunctions.Select
      };
      _systemRoot.AddSubNode(node);

      node = new Node(this.SystemType, NodeTypes.DataAccessSelection_Structures, "StructMembers", "StructMembersSelectionNode", ROOTNODE_KEY)
      {
        Functions = EditFunctions.Select
      };
      _systemRoot.AddSubNode(node);

      node = new Node(this.SystemType, NodeTypes.DataAccessSelection_Multiplexer, "Multiplexer", "MultiplexerSelectionNode", ROOTNODE_KEY)
      {
        Functions = EditFunctions.Select
      };
      _systemRoot.AddSubNode(node);

      _initialized = true;

    }
    #endregion

    /// <summary>
    /// This system offers selection only, so adding a node always yields null and removing one
    /// always reports failure.
    /// </summary>
    public override Node AddNode (string parentkey)
    {
      return null;
    }

    public override bool RemoveNode (string key)
    {
      return false;
    }


    #region " Section Handling - Parameter "

    #region " Get Configurations "

    /// <summary>
    /// Intern items get DeviceID 0. Extern items get the position of their channel's name in
    /// _channelNames, so the list is filled first if it is empty.
    /// </summary>
    private EditorTable GetItems ()
    {
      string strTypeFilter;
      string strAccessRightFilter;
      string strFilter;

      string xpath;
      XPathNodeIterator nodeset;

      int deviceID;

      // Check and create ChannelNames for DeviceID
      if (_channelNames.Count == 0)
      {
        GetChannels();
      }

      EditorTable it = new ();

      // UniqueDataRow
      DataColumn clm = it.Columns.Add("UniqueDataRow", typeof(int));
      clm.AutoIncrement = true;
      it.PrimaryKey = new[] { clm };

      // DeviceID
      DataColumn deviceIDColumn = it.Columns.Add("DeviceID", typeof(int));

      // Name
      DataColumn nameColumn = it.Columns.Add("Name", typeof(string));

      // Non-primary unique constraint over DeviceID and Name: a second item with the same name in
      // the same channel makes Rows.Add throw.
      it.Constraints.Add("DeviceID_Name", new DataColumn[] { deviceIDColumn, nameColumn }, false);

      // Type
      it.Columns.Add("DataType", typeof(int));

      // StructID
      it.Columns.Add("StructID", typeof(int));

      // FieldSize
      it.Columns.Add("FieldSize", typeof(int));

      // ItemAccess
      it.Columns.Add("ItemAccess", typeof(string));

      // Comment
      it.Columns.Add("Comment", typeof(string));

      // AccessRights
      it.Columns.Add("AccessRights", typeof(int));


      // Worked example: VT_I2 and VT_R8 selected with Read gives "[(0  or @Type='VT_I2' or
      // @Type='VT_R8' or @Type='Struct') and (@Acc='R')]". With no type filter and no access right
      // filter, the predicate is dropped entirely.
      strTypeFilter = CreateTypeFilterString();
      strAccessRightFilter = CreateAccessRightFilter();
      strFilter = "[";
      if (strTypeFilter != "")
      {
        strFilter += strTypeFilter;
      }
      if (strAccessRightFilter != "")
      {
        if (strTypeFilter != "") strFilter += " and ";
        strFilter += strAccessRightFilter;
      }
      if (strTypeFilter == "" && strAccessRightFilter == "")
        strFilter = "";
      else
        strFilter += "]";

      // Intern items are read only when there is no channel restriction or the "Intern" entry
      // (index 0) is chosen.
      if (_deviceIDFilter == 0 || _deviceIDFilter == -1)
      {
        // All items in selected channel - xpath expression
        xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Intern/child::Items/child::Item" + strFilter;

        nodeset = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);

        while (nodeset.MoveNext())
        {
          DataRow row = it.NewRow();
          // DeviceID
          row["DeviceID"] = 0;
          // Name
          row["Name"] = nodeset.Current.GetAttribute("Name", "");
          // Type
          row["DataType"] = MelveLor.Development.Helper.CDataAccess.GetDataType(nodeset.Current.GetAttribute("Type", ""));
          // StructID
          row["StructID"] = nodeset.Current.GetAttribute("Struct", "").GetHashCode() + 65536;
          // FieldSize
          row["FieldSize"] = int.Parse(nodeset.Current.GetAttribute("Cnt", ""));
          // ItemAccess
          row["ItemAccess"] = nodeset.Current.GetAttribute("ID", "");
          // Comment
          row["Comment"] = nodeset.Current.GetAttribute("Cmt", "");
          // AccessRights
          row["AccessRights"] = MelveLor.Development.Helper.CDataAccess.GetAccessRight(nodeset.Current.GetAttribute("Acc", ""));
          // int.Parse above throws if an item has no numeric Cnt attribute, which aborts the whole
          // table.
          it.Rows.Add(row);
        }
      }
      // All items from extern channels - xpath expression
      xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel" + CreateDeviceIDFilter() + "/child::Items/child::Item" + strFilter;
      nodeset = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);

      while (nodeset.MoveNext())
      {
        DataRow row = it.NewRow();
        // Name
        row["Name"] = nodeset.Current.GetAttribute("Name", "");
        // Type
        row["DataType"] = MelveLor.Development.Helper.CDataAccess.GetDataType(nodeset.Current.GetAttribute("Type", ""));
        // StructID
        row["StructID"] = nodeset.Current.GetAttribute("Struct", "").GetHashCode() + 65536;
        // FieldSize
        row["FieldSize"] = int.Parse(nodeset.Current.GetAttribute("Cnt", ""));
        // ItemAccess
        row["ItemAccess"] = nodeset.Current.GetAttribute("ID", "");
        // Comment
        row["Comment"] = nodeset.Current.GetAttribute("Cmt", "");
        // AccessRights
        row["AccessRights"] = MelveLor.Development.Helper.CDataAccess.GetAccessRight(nodeset.Current.GetAttribute("Acc", ""));
        // DeviceID
        nodeset.Current.MoveToParent();
        // Two steps up from an Item node reach Items and then Channel, whose Name attribute is the
        // channel to look up.
        nodeset.Current.MoveToParent();
        deviceID = GetDeviceIDFromChannelName(nodeset.Current.GetAttribute("Name", ""));
        row["DeviceID"] = deviceID;
        it.Rows.Add(row);
      }
      return it;
    }

    /// <summary>
    /// Returns the list position as the device ID; IndexOf gives -1 for an unknown name and the
    /// first position for a repeated one.
    /// </summary>
    private int GetDeviceIDFromChannelName(string channelName)
    {
      return _channelNames.IndexOf(channelName);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException when the id is outside the list, so _channelNames must
    /// already hold the channels.
    /// </summary>
    private string GetChannelNameFromDeviceID(int id)
    {
      return _channelNames[id];
    }

    private List<string> _channelNames = new();
    
    /// <summary>
    /// Rebuilds _channelNames on every call: "Intern" at index 0, then the extern channels in
    /// document order. Each row's ID is that list index, so the first extern channel gets ID 1.
    /// </summary>
    private EditorTable GetChannels ()
    {
      DataColumn clm;

      _channelNames.Clear();
      _channelNames.Add("Intern");

      EditorTable it = new ();

      // Unique DataRow
      clm = it.Columns.Add("UniqueDataRow", typeof(int));
      clm.AutoIncrement = true;
      it.PrimaryKey = new[] { clm};

      // ID
      clm = it.Columns.Add("ID", typeof(int));
      // ID and Name are both unique, so a repeated channel name makes Rows.Add throw after the
      // name has already been added to _channelNames.
      clm.Unique = true;

      // Name
      clm = it.Columns.Add("Name", typeof(string));
      clm.Unique = true;

      // HierarchBrowseSeparator
      it.Columns.Add("HierarchBrowseSeparator", typeof(string));

      string xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Extern/child::Channels/child::Channel";
      XPathNodeIterator nodeset = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);
      while (nodeset.MoveNext())
      {
        DataRow row = it.NewRow();
        string channelName = nodeset.Current.GetAttribute("Name", "");
        _channelNames.Add(channelName);
        
        // ID
        row["ID"] = GetDeviceIDFromChannelName(channelName);
        // Name
        row["Name"] = channelName;
        // HierarchBrowseSeparator
        row["HierarchBrowseSeparator"] = nodeset.Current.GetAttribute("BrowseSeparator", "");
        it.Rows.Add(row);
      }

      return it;
    }
    

    /// <summary>
    /// The count check lets this run more than once without adding the entries twice.
    /// </summary>
    private void CreateFilterValues ()
    {
      if (_typeFilterCollection.Count > 0) return;
      _typeFilterCollection.Add(new TypeFilter("NOT DEFINED", 0));
      _typeFilterCollection.Add(new TypeFilter("VT_I2", 2));
      _typeFilterCollection.Add(new TypeFilter("VT_I4", 3));
      _typeFilterCollection.Add(new TypeFilter("VT_R4", 4));
      _typeFilterCollection.Add(new TypeFilter("VT_R8", 5));
      _typeFilterCollection.Add(new TypeFilter("VT_DATE", 7));
      _typeFilterCollection.Add(new TypeFilter("VT_BSTR", 8));
      _typeFilterCollection.Add(new TypeFilter("VT_BOOL", 11));
      _typeFilterCollection.Add(new TypeFilter("VT_I1", 16));
      _typeFilterCollection.Add(new TypeFilter("VT_UI1", 17));
      _typeFilterCollection.Add(new TypeFilter("VT_UI2", 18));
      _typeFilterCollection.Add(new TypeFilter("VT_UI4", 19));
    }

    private string CreateTypeFilterString ()
    {
      string retVal = "(0 ";

      bool found = false;
      foreach (TypeFilter item in _typeFilterCollection)
      {
        if (item.Selected)
        {
          retVal += " or @Type='" + item.Text + "'";
          found = true;
        }
      }

      // As a predicate on its own, "(-1)" is a number compared with position(), so it matches no
      // node. Inside GetItems' " and " combination it is converted to boolean true instead.
      if (!found)
      {
        // Invalid expression, we found no type
        retVal = "(-1)";
      }
      else
      {
        // We also want structures in the filter
        retVal += " or @Type='Struct')";
      }

      return retVal;
    }

    /// <summary>
    /// Needs a filled _channelNames, which GetItems ensures before calling this.
    /// </summary>
    private string CreateDeviceIDFilter ()
    {
      if (_deviceIDFilter == -1) return "";

      return "[@Name='" + GetChannelNameFromDeviceID(_deviceIDFilter) + "']";
    }

    private string CreateAccessRightFilter ()
    {
      if (_accessRightFilter == AccessRights.NotDefined) return "";
      string retVal = "";
      switch (_accessRightFilter)
      {
        case AccessRights.Read:
          retVal = "R";
          break;
        case AccessRights.Write:
          retVal = "W";
          break;
        case AccessRights.ReadWrite:
          retVal = "R/W";
          break;
        default:
          return "";
      }

      return "(@Acc='" + retVal + "')";
    }

    /// <summary>
    /// Produces one row per item found at any depth under a multiplexer's Items element, each row
    /// repeating the multiplexer name.
    /// </summary>
    private EditorTable GetMultiplexers ()
    {

      EditorTable it = new ();

      // UniqueDataRow
      DataColumn clm = it.Columns.Add("UniqueDataRow", typeof(int));
      clm.AutoIncrement = true;
      it.PrimaryKey = new[] { clm};

      // Multiplexer
      clm = it.Columns.Add("Multiplexer", typeof(string));
      clm = it.Columns.Add("DataTypeDefaultItem", typeof(int));
      clm = it.Columns.Add("Item", typeof(string));

      string xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Multiplexers/child::Multiplexer";
      XPathNodeIterator nodeset = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);
      while (nodeset.MoveNext())
      {
        string name = nodeset.Current.GetAttribute("Name", "");
        // This relative path is evaluated from the current Multiplexer node and, unlike the other
        // queries, without the namespace manager.
        XPathNodeIterator itemlist = nodeset.Current.Select("Items//Item");
        if (itemlist != null)
        {
          // Alle Member durchlaufen
          while (itemlist.MoveNext())
          {
            DataRow row = it.NewRow();
            string itemname = itemlist.Current.GetAttribute("Name", "");

            // Multiplexer
            row["Multiplexer"] = name;
            // Item
            row["Item"] = itemname;
            // DataTypeDefaultItem
            row["DataTypeDefaultItem"] = MelveLor.Development.Helper.CDataAccess.GetDataType(itemlist.Current.GetAttribute("DefItemType", ""));
            
            it.Rows.Add(row);
          }
        }
      }

      // Marks every row as unchanged, so the returned table starts without pending additions;
      // GetItems and GetChannels do not do this.
      it.AcceptChanges();

      return it;
    }

    /// <summary>
    /// The type filter is always non-empty, so the path always gets a predicate; with no type
    /// selected, "[(-1)]" returns no members.
    /// </summary>
    private EditorTable GetStructMembers ()
    {
      // Filter erstellen
      string strFilter = CreateTypeFilterString();
      if (strFilter != "")
        strFilter = "[" + strFilter + "]";

      EditorTable it = new ();

      // Unique DataRow
      DataColumn clm = it.Columns.Add("UniqueDataRow", typeof(int));
      clm.AutoIncrement = true;
      it.PrimaryKey = new[] { clm };

      // ParentID
      it.Columns.Add("ParentID", typeof(int));

      // Name
      it.Columns.Add("Name", typeof(string));

      // StructId
      it.Columns.Add("StructID", typeof(int));

      // DataType
      it.Columns.Add("DataType", typeof(int));

      // FieldSize
      it.Columns.Add("FieldSize", typeof(int));

      string xpath = "/child::MelveLorProjectFile/child::ItemSystem/child::Structures/child::Structure/child::Members/child::Member" + strFilter;
      XmlNodeList nodeset = _dbConnect.ProjectDB.SelectNodes(xpath, _dbConnect.NamespaceManager);
      foreach (XmlNode member in nodeset)
      {
        DataRow row = it.NewRow();

        // ParentID
        row["ParentID"] = member.ParentNode.ParentNode.Attributes["Name"].Value.GetHashCode() + 65536;

        // Name
        row["Name"] = member.Attributes["Name"].Value;

        // DataType
        int type = MelveLor.Development.Helper.CDataAccess.GetDataType(member.Attributes["Type"].Value);

        // StructID
        int structID;
        // Only members of structure type carry a nested structure ID; all other members get 0.
        if (type == 12)
          // Struct
          structID = member.Attributes["Struct"].Value.GetHashCode() + 65536;
        else
          structID = 0;
        row["StructID"] = structID;

        row["DataType"] = type;

        // FieldSize
        row["FieldSize"] = member.Attributes["Cnt"].Value;
        
        it.Rows.Add(row);
      }
      it.AcceptChanges();
      return it;
    }


    /// <summary>
    /// Only the main group node gets a table. It has a single row holding the current filter
    /// values, and every other node type yields null.
    /// </summary>
    protected override EditorTable GetParameter (Node node)
    {
      EditorTable it = null;
      if (node.NodeType == NodeTypes.DataAccessSelection_MainGroup)
      {
        it = new EditorTable();
        DataColumn typeFilterCol = it.Columns.Add("TypeFilter", typeof(TypeFilterCollection));
        DataColumn accessRightFilterCol = it.Columns.Add("AccessRightFilter", typeof(AccessRights));
        accessRightFilterCol.DefaultValue = AccessRights.NotDefined;
        DataColumn deviceIDFilterCol = it.Columns.Add("DeviceIDFilter", typeof(int));
        deviceIDFilterCol.DefaultValue = -1;
        DataRow row = it.NewRow();
        row["TypeFilter"] = _typeFilterCollection;
        row["AccessRightFilter"] = _accessRightFilter;
        row["DeviceIDFilter"] = _deviceIDFilter;

        it.Rows.Add(row);
        it.Configuration = new ConfigurationDictionary(null);
      }
      return it;
    }

    /// <summary>
    /// Overwrites all three filters from the first row. A null node or null table is ignored, and
    /// row 0 must hold values of the expected types or the casts throw.
    /// </summary>
    protected override void SetParameter (Node node, EditorTable parameter)
    {
      if (node != null)
      {
        if (parameter != null)
        {
          DataRow row = parameter.Rows[0];
          if (node.NodeType == NodeTypes.DataAccessSelection_MainGroup)
          {
            _typeFilterCollection = (TypeFilterCollection)row["TypeFilter"];
            _accessRightFilter = (AccessRights)row["AccessRightFilter"];
            _deviceIDFilter = (int)row["DeviceIDFilter"];
          }
        }
      }
    }

    protected override EditorTable GetSubGroups (Node node)
    {
      // This system does not contain any Subgroups
      return null;
    }

    protected override void SetSubGroups (Node node, EditorTable groups)
    {
    }
    
    #endregion

    #region " Get/Set Elements "

    /// <summary>
    /// Hides the UniqueDataRow key column for items and channels only; structure and multiplexer
    /// tables leave it in the configuration.
    /// </summary>
    private ConfigurationDictionary GetElementsConfiguration (Node node)
    {
      ConfigurationDictionary cfg = new (_resTexts);
      switch (node.NodeType)
      {
        case NodeTypes.DataAccessSelection_Items:
        case NodeTypes.DataAccessSelection_Channels:
          cfg.AddInvisibleConfigurationEntry("UniqueDataRow");
          break;
      }
      return cfg;
    }

    /// <summary>
    /// Each call rebuilds the table from the current project XML with the current filters. The main
    /// group and unknown node types return null.
    /// </summary>
    protected override EditorTable GetElements (Node node)
    {
      EditorTable it = null;
      switch (node.NodeType)
      {
        case NodeTypes.DataAccessSelection_Items:
          it = GetItems();
          it.Configuration = GetElementsConfiguration(node);
          it.Functions = EditFunctions.Select;
          break;
        case NodeTypes.DataAccessSelection_Channels:
          it = GetChannels();
          it.Configuration = GetElementsConfiguration(node);
          it.Functions = EditFunctions.Select;
          break;
        case NodeTypes.DataAccessSelection_Structures:
          it = GetStructMembers();
          it.Configuration = GetElementsConfiguration(node);
          it.Functions = EditFunctions.Select;
          break;
        case NodeTypes.DataAccessSelection_Multiplexer:
          it = GetMultiplexers();
          it.Configuration = GetElementsConfiguration(node);
          it.Functions = EditFunctions.Select;
          break;
        case NodeTypes.DataAccessSelection_MainGroup:
          it = null;
          break;
      }

      return it;

    }

    /// <summary>
    /// Selection tables are never written back, so edits to the elements have no effect.
    /// </summary>
    protected override void SetElements (Node node, EditorTable elements)
    {
    }

    #endregion

    #endregion

}
