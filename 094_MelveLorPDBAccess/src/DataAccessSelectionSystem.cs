using System;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

using MelveLor.PDB.Helper;
using MelveLor.PDB.Collections;
using MelveLor.PDB;
using RaldeRen;


namespace MelveLor.PDB.Access
{
    /// <summary>
    /// System implementation for the datagrid selection
    /// </summary>
    internal class DataAccessSelectionSystem : SystemBase, ISystem
    {
        #region Constants
        /// <summary>
        /// Constant representing the key of the root node
        /// </summary>
        private const string ROOTNODE_KEY = "MainDataAccessSelection";
        #endregion

        #region Fields
        /// <summary>
        /// Fields for managing and accessing the script engine
        /// </summary>
        private ScriptEngineADONET _parentScriptEngine = null;
        #endregion

        #region Overrides
        /// <summary>
        /// Gets the type of the system
        /// </summary>
        public override SystemTypes SystemType
        {
            get { return SystemTypes.DataAccess; }
        }

        /// <summary>
        /// Gets whether or not the system is visible in the system explorer.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                // Hidden from the system explorer; the system serves only as a selection source
                // for other editors.
                return false;
            }
        }
        #endregion

        #region Fields - Filter
        /// <summary>
        /// The current type filter for the sql query
        /// </summary>
        private TypeFilterCollection _typeFilterCollection = new TypeFilterCollection();
        /// <summary>
        /// The current DeviceID filter for the sql query - if set to -1 disable the deviceID filter
        /// </summary>
        private int _deviceIDFilter = -1; 
        /// <summary>
        /// A field for storing the filter access right
        /// </summary>
        private AccessRights _accessRightFilter = AccessRights.None;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the DataAccessSelectionSystem class
        /// </summary>
        public DataAccessSelectionSystem(ScriptEngineADONET parentScriptEngine)
        {
            this._parentScriptEngine = parentScriptEngine;

            this._resTexts = new Helper.ResourceHelper("Resources.DataAccess", this._parentScriptEngine.ProjectInfo.LCID);
            this._systemRoot = new RootNode(this.SystemType, "DataAccessSelectionSystem", ROOTNODE_KEY);
            this.CreateFilterValues();
        }
        #endregion

        #region Memberfunctions - Init
        /// <summary>
        /// Initializes the groups (folders) for the system
        /// </summary>
        public override void InitializeGroups()
        {
            // Exit if already initialized (mandatory for existing nodes in database)
            if (this._initialized == true) return;

            // Reset is called at the start of every call that uses the script engine, so no state
            // from an earlier statement or @Data value carries over.
            _parentScriptEngine.Reset();

            // Select Item Node
            Node itemSelectionRootNode = new Node(this.SystemType, NodeTypes.ItemSelectionRoot, "Items", "ItemSelectionNode", ROOTNODE_KEY);
            itemSelectionRootNode.Functions = EditFunctions.Edit;
            this._systemRoot.AddSubNode(itemSelectionRootNode);

            // Select Channel Node
            Node channelSelectionRootNode = new Node(this.SystemType, NodeTypes.ChannelSelectionRoot, "Channels", "ChannelSelectionNode", ROOTNODE_KEY);
            channelSelectionRootNode.Functions = EditFunctions.Edit;
            this._systemRoot.AddSubNode(channelSelectionRootNode);

            // Select StructMember Node
            Node structMembersSelectionRootNode = new Node(this.SystemType, NodeTypes.StructMembersSelectionRoot, "StructMembers", "StructMembersSelectionNode", ROOTNODE_KEY);
            structMembersSelectionRootNode.Functions = EditFunctions.Edit;
            this._systemRoot.AddSubNode(structMembersSelectionRootNode);

            // Select Itemadapter-Out Node
            Node itemadapterSelectionRootNode = new Node(this.SystemType, NodeTypes.ItemadapterSelectionRoot, "Itemadapter", "ItemadapterSelectionNode", ROOTNODE_KEY);
            itemadapterSelectionRootNode.Functions = EditFunctions.Edit;
            this._systemRoot.AddSubNode(itemadapterSelectionRootNode);

            // Select Multiplex-Out Node
            Node multiplexSelectionRootNode = new Node(this.SystemType, NodeTypes.MultiplexSelectionRoot, "Multiplexer", "MultiplexerSelectionNode", ROOTNODE_KEY);
            multiplexSelectionRootNode.Functions = EditFunctions.Edit;
            this._systemRoot.AddSubNode(multiplexSelectionRootNode);

            this._initialized = true;
        }

        /// <summary>
        /// This system doesnot allow nodes to be added
        /// </summary>
        public override Node AddNode(string parentkey)
        {
            // Returns null because adding nodes is not supported in this selection system.
            return null;
        }
        /// <summary>
        /// This system doesnot allow nodes to be deleted
        /// </summary>
        public override bool RemoveNode(string key)
        {
            // Returns false because removing nodes is not supported.
            return false;
        }
        #endregion

        #region Memberfunctions - Filter
        /// <summary>
        /// Create the default filter values
        /// </summary>
        private void CreateFilterValues()
        {
            // Exit if already filled
            if (this._typeFilterCollection.Count > 0) return;

            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("NOT DEFINED", (int)PropertyItemTypes.UNDEFINED));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_I2", (int)PropertyItemTypes.INT16));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_I4", (int)PropertyItemTypes.INT32));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_R4", (int)PropertyItemTypes.REAL32));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_R8", (int)PropertyItemTypes.REAL64));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_DATE", (int)PropertyItemTypes.DATETIME));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_BSTR", (int)PropertyItemTypes.STRING));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_BOOL", (int)PropertyItemTypes.BOOL));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_I1", (int)PropertyItemTypes.INT8));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_UI1", (int)PropertyItemTypes.UINT8));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_UI2", (int)PropertyItemTypes.UINT16));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_UI4", (int)PropertyItemTypes.UINT32));
            this._typeFilterCollection.Add(new MelveLor.PDB.Collections.TypeFilter("VT_BIT", (int)PropertyItemTypes.BIT));
        }

        /// <summary>
        /// Create the string for filtering the type filter
        /// </summary>
        private string CreateTypeFilterString()
        {
            return CreateTypeFilterString("DataType");
        }
        /// <summary>
        /// Create the string for filtering the type filter with a columnname
        /// </summary>
        private string CreateTypeFilterString(string columnName)
        {
            // Opens with "(0" so each selected type can be appended as " OR column = n" without a
            // special case for the first. A column named DataType with INT16 and BOOL selected
            // gives " AND (0 OR DataType = 2 OR DataType = 11 OR DataType = 12)", assuming those
            // enum values.
            string result = " AND (0";

            bool hasAFilter = false;

            foreach(MelveLor.PDB.Collections.TypeFilter item in this._typeFilterCollection)
            {
                if (item.Selected == true)
                {
                    // The column name and the numeric type value are concatenated straight into
                    // the SQL text, so columnName must be a column that exists in every table this
                    // fragment is appended to.
                    result += " OR " + columnName + " = " + item.Value.ToString();
                    hasAFilter = true;
                }
            }

            if (hasAFilter == false)
            {
                // With no type selected the clause asks for the value -1, so the list comes back
                // empty rather than unfiltered.
                result = " AND (" + columnName + " = -1)";
            }
            else
            {
                // When any type is selected, rows whose column value is 12 are always added to the
                // match, whatever the selection.
                result += " OR " + columnName + " = 12)";
            }

            return result;
        }
        /// <summary>
        /// Create the string for filtering the DeviceID
        /// </summary>
        private string CreateDeviceIDFilter()
        {
            // -1 means the device filter is off, and no clause is added.
            if (this._deviceIDFilter == -1) 
                return "";
            else
                return " AND DeviceID = " + _deviceIDFilter.ToString();
        }
        /// <summary>
        /// Create the string for filtering the access rights
        /// </summary>
        private string CreateAccessRightFilter()
        {
            // AccessRights.None turns the access-right filter off.
            if (this._accessRightFilter == AccessRights.None)
                return "";

            // This is an exact match on the stored rights value, not a bit test, so an item whose
            // rights include the filter value plus further bits is not listed.
            return " AND ( AccessRights = " + ((int)this._accessRightFilter).ToString() + " )";
        }
        #endregion

        #region Memberfunctions - Parameter
        /// <summary>
        /// Gets the parameter for the given node
        /// </summary>
        protected override EditorTable GetParameter(Node node)
        {
            this._parentScriptEngine.Reset();

            EditorTable result = null;

            // Set the filter parameters for the root node
            if (node.NodeType == NodeTypes.RootNode)
            {
                result = new EditorTable();

                // The collection object itself is stored in the row, so the editor works on the
                // live filter list, not a copy.
                result.Columns.Add("TypeFilter", typeof(MelveLor.PDB.Collections.TypeFilterCollection));
                result.Columns.Add("AccessRightFilter", typeof(AccessRights)).DefaultValue = AccessRights.None;
                result.Columns.Add("DeviceIDFilter", typeof(int)).DefaultValue = -1;

                DataRow newRow = result.NewRow();
                newRow["TypeFilter"] = this._typeFilterCollection;
                newRow["AccessRightFilter"] = this._accessRightFilter;
                newRow["DeviceIDFilter"] = this._deviceIDFilter;
                result.Rows.Add(newRow);

                // A null resource helper is passed, so the root's filter parameters get no
                // localized texts.
                result.Configuration = new Collections.ConfigurationDictionary((Helper.ResourceHelper)null);
            }

            return result;
        }
        /// <summary>
        /// Sets the parameter for the given node
        /// </summary>
        protected override void SetParameter(Node node, EditorTable parameter)
        {
            this._parentScriptEngine.Reset();

            if (node == null || parameter == null)
                return;

            // Assumes at least one row. An empty table throws here before the node type is
            // checked.
            DataRow dataRow = parameter.Rows[0];


            // Handle the filter settings of the root node
            if (node.NodeType == NodeTypes.RootNode)
            {
                // The casts require the row to keep the column types defined in GetParameter. A
                // DBNull in any of the three fields throws InvalidCastException.
                this._typeFilterCollection = (TypeFilterCollection)dataRow["TypeFilter"];
                this._accessRightFilter = (AccessRights)dataRow["AccessRightFilter"];
                this._deviceIDFilter = (int)dataRow["DeviceIDFilter"];
            }
        }
        #endregion

        #region Memberfunctions - Groups
        /// <summary>
        /// Gets the configuration for the subgroups of the given node
        /// </summary>
        private Collections.ConfigurationDictionary GetElementsConfiguration(Node node)
        {
            Collections.ConfigurationDictionary result = new Collections.ConfigurationDictionary(this._resTexts);

            switch (node.NodeType)
            {
                case NodeTypes.ItemSelectionRoot:
                case NodeTypes.ChannelSelectionRoot:
                case NodeTypes.StructMembersSelectionRoot:
                case NodeTypes.ItemadapterSelectionRoot:
                    {
                        // The multiplexer list is left out of this group, so its UniqueDataRow
                        // column stays visible if the query returns one.
                        result.AddInvisibleConfigurationEntry("UniqueDataRow");
                        break;
                    }
                default: break;
            }

            return result;
        }

        /// <summary>
        /// Gets the list of the available subgroups of the given node
        /// </summary>
        protected override EditorTable GetSubGroups(Node node)
        {
            this._parentScriptEngine.Reset();

            // No node has subgroups; every list is returned flat by GetElements.
            return null;
        }
        /// <summary>
        /// Gets the list of the available elements of the given node
        /// </summary>
        protected override EditorTable GetElements(Node node)
        {
            this._parentScriptEngine.Reset();

            string commandText = null;
            string[] statement = null;
            string filter;

            switch (node.NodeType)
            {
                case NodeTypes.ItemSelectionRoot:
                    filter = CreateTypeFilterString();
                    filter += CreateDeviceIDFilter();
                    filter += CreateAccessRightFilter();

                    // The "\\" becomes a single backslash, giving integer division in the SQL:
                    // (Options\4) Mod 2 = 0 keeps only rows whose bit with value 4 in Options is
                    // clear. The filter fragments each start with " AND", so they must follow a
                    // complete WHERE condition.
                    commandText = string.Format("SELECT * FROM TpdbItems WHERE ((Options\\4)Mod 2 = 0){0} ORDER BY TpdbItems.Name", filter);
                    statement = new string[1] { "DATAREADER | " + commandText + " | @Data " };
                    break;

                case NodeTypes.ChannelSelectionRoot:
                    // Device rows are never filtered; the type, device and access-right settings
                    // do not affect this list.
                    commandText = "SELECT ID, Name, HierarchBrowseSeparator FROM TpdbDevices";
                    statement = new string[1] { "DATAREADER | " + commandText + " | @Data " };
                    break;

                case NodeTypes.StructMembersSelectionRoot:
                    filter = CreateTypeFilterString();

                    // Only the type filter applies here; device and access-right filters are not
                    // added for structure members.
                    commandText = "SELECT * FROM TpdbStructMembers WHERE ((Options\\4)Mod 2 = 0)" + filter;
                    statement = new string[1] { "DATAREADER | " + commandText + " | @Data " };
                    break;

                case NodeTypes.ItemadapterSelectionRoot:
                    filter = CreateTypeFilterString("DataTypeDefaultItem");

                    // "WHERE 1" gives the leading " AND" of the type filter a condition to attach
                    // to, since this query has no other WHERE condition.
                    commandText = "SELECT Name AS Itemadaptor, OutItem, DataTypeDefaultItem, DefaultItem FROM TpdbMappingOuts " +
                        "INNER JOIN TpdbMappingGroups ON TpdbMappingOuts.ParentID = TpdbMappingGroups.ID " +
                        "WHERE 1 " + filter;
                    statement = new string[1] { "DATAREADER | " + commandText + " | @Data " };
                    break;

                case NodeTypes.MultiplexSelectionRoot:
                    filter = CreateTypeFilterString("DataTypeDefaultItem");

                    commandText = "SELECT Name AS Multiplexer, DataTypeDefaultItem, Item FROM TpdbMultiplexOuts " +
                        "INNER JOIN TpdbMultiplex ON TpdbMultiplexOuts.ParentID = TpdbMultiplex.ID " +
                        "WHERE 1 " + filter;
                    statement = new string[1] { "DATAREADER | " + commandText + " | @Data " };
                    break;

                case NodeTypes.RootNode:
                    // No elements in the root node
                    return null;
                default:
                    break;
            }

            // A node type not handled above leaves statement null and it is still passed to
            // Command; only RootNode returns early.
            if (this._parentScriptEngine.Command(statement) == false)
                return null;

            // The DATAREADER statement stores its result under @Data, which is read back here; the
            // cast assumes the engine put an EditorTable there.
            EditorTable result = (EditorTable)this._parentScriptEngine.GetParameterValue("@Data");

            // The configuration is built per node type, so the adapter list and the other
            // selection lists hide the UniqueDataRow column but the multiplexer list does not.
            result.Configuration = GetElementsConfiguration(node);
            result.Functions = EditFunctions.Edit;

            return result;
        }
        #endregion

        #region Memberfunctions - Set
        /// <summary>
        /// Sets the list of the subgroups for the given node
        /// </summary>	
        protected override void SetSubGroups(Node node, EditorTable groups)
        {
        }
        /// <summary>
        /// Sets the list of the elements for the given node
        /// </summary>
        protected override void SetElements(Node node, EditorTable elements)
        {
        }
        #endregion
    }
}
