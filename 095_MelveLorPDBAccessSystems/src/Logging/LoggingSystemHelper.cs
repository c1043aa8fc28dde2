using System.Reflection;
using RaldeRen.DataAccessLayerMdb;
using MelveLor.PDB.Access.Systems.Logging.Helper.Category;
using MelveLor.PDB.Access.Systems.Logging.Helper.Configuration;
using MelveLor.PDB.Access.Systems.Logging.Helper.Event;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;

namespace MelveLor.PDB.Access.Systems.Logging
{
    /// <summary>
    /// This class implements the access to a project file for a Logging system
    /// </summary>
    internal class LoggingSystemHelper: IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
    {
        #region Fields (5)

        /// <summary>
        /// This helper and the two below are created lazily by their properties on first use, each
        /// with this instance as owner. Reach them only through those properties.
        /// </summary>
        LoggingConfigurationHelper loggingConfigurationHelper;

        private LoggingSystem loggingSystem;

        private ResourceHelper resTexts;

        private CategoryHelper categoryHelper;

        private EventHelper eventHelper;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggingSystemHelper"/> class.
        /// </summary>
        /// <param name="loggingSystem">The loggingSystem.</param>
        /// <param name="resTexts">The restexts.</param>
        internal LoggingSystemHelper(LoggingSystem loggingSystem, ResourceHelper resTexts)
        {
            // No helper is built here; construction only keeps the logging system and resource
            // texts for the helpers to use later.
            this.loggingSystem = loggingSystem;
            this.resTexts = resTexts;
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// gets the loggingsystem
        /// </summary>
        internal LoggingSystem LoggingSystem
        {
            get { return this.loggingSystem; }
        }

        /// <summary>
        /// gets the resource helper
        /// </summary>
        internal ResourceHelper ResTexts
        {
            get { return resTexts; }
        }

        /// <summary>
        /// gets the loggingconfigurationhelper
        /// </summary>
        private LoggingConfigurationHelper LoggingConfigurationHelper
        {
            get
            {
                // Created on first access and reused afterwards; there is no locking, so
                // concurrent first calls could each create an instance.
                return loggingConfigurationHelper ?? (loggingConfigurationHelper = new LoggingConfigurationHelper(this));
            }
        }

        /// <summary>
        /// Gets the categoryhelper
        /// </summary>
        private CategoryHelper CategoryHelper
        {
            get
            {
                return categoryHelper ?? (categoryHelper = new CategoryHelper(this));
            }
        }

        /// <summary>
        /// Gets the eventhelper
        /// </summary>
        private EventHelper EventHelper
        {
            get
            {
                return eventHelper ?? (eventHelper = new EventHelper(this));
            }
        }

        #endregion Properties

        #region Methods (9)

        // Public Methods (9) 

        /// <summary>
        /// intializes the loggingsystem nodes
        /// </summary>
        public void Initialize()
        {
            // Two fixed children are added under the system root: the configuration node, which is
            // editable as parameters, and the categories node, which holds subgroups.
            Node configurationNode = new Node(LoggingSystem.SystemType, NodeTypes.LoggingSystemConfiguration, ResTexts.GetText("DefinitionNode.Configuration"), "LoggingSystemConfiguration", "MainLogging") { Symbol = "LoggingConfiguration", Functions=EditFunctions.Edit };
            LoggingSystem.SystemRoot.AddSubNode(configurationNode);
            Node categoriesNode = new Node(LoggingSystem.SystemType, NodeTypes.LoggingSystemCategories, ResTexts.GetText("DefinitionNode.Categories"), "Categories", "MainLogging") { Symbol = "LoggingCategories closed", Functions = EditFunctions.SubGroups };
            LoggingSystem.SystemRoot.AddSubNode(categoriesNode);
            // The category helper fills the categories node after it has been attached to the
            // root.
            CategoryHelper.Initialize(categoriesNode);
        }

        /// <summary>
        /// adds a new node  
        /// </summary>
        /// <param name="viewNodeParentKey">Key of the parent Node</param>
        /// <returns>the added node or null if the add fails</returns>
        public Node AddNode(string viewNodeParentKey)
        {
            // The parent is looked up by key in the flat node index, and its node type is read
            // without a null check.
            Node parentNode = loggingSystem.SystemRoot.FlatNodes[viewNodeParentKey];
            if (parentNode.NodeType == NodeTypes.LoggingSystemCategories)
            {
                // New nodes can be created only below the categories node; any other parent type
                // returns null.
                return CategoryHelper.CreateNewViewNode( parentNode);
            }
            return null;   
        }

        /// <summary>
        /// removes a view node
        /// </summary>
        /// <param name="viewNodeKey">the key of the viewnode to remove</param>
        /// <returns> true if the node can be deleted otherwise false</returns>
        public bool RemoveNode(string viewNodeKey)
        {
            // Only category nodes can be removed. Every other type is logged as an error and
            // reported as not deletable.
            Node viewNode = loggingSystem.SystemRoot.FlatNodes[viewNodeKey];
            if (viewNode.NodeType == NodeTypes.LoggingSystemCategory)
            {
                return CategoryHelper.RemoveViewNode(viewNode);
            }
            string strmsg = string.Format("LoggingSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
            ErrLog.Log(MethodBase.GetCurrentMethod(), strmsg, ErrorType.Error);
            return false;
        }

        /// <summary>
        /// Gets Parameter of a viewnode using a special helper depending on the view types; 
        /// </summary>
        /// <param name="viewNode">ViewNode for which the Parameters are requested</param>
        /// <returns>the requested (wanted) Parameters of the viewnode as an EditorTable</returns>
        public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode == null)
            {
                return null;
            }

            // Parameters exist only for category and configuration nodes; every other node type
            // yields null.
            switch (viewNode.NodeType)
            {
                case NodeTypes.LoggingSystemCategory:
                {
                    return CategoryHelper.GetParameterForView(viewNode);
                }
                case NodeTypes.LoggingSystemConfiguration:
                {
                    return LoggingConfigurationHelper.GetParameterForView(viewNode);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the Parameters from the given edittable
        /// </summary>
        /// <param name="viewNode">ViewNode for which the Parameters are requested</param>
        /// <param name="editorTable">the editortable with the new values</param>
        public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode == null)
            {
                return;
            }

            // Node types without a case are ignored silently and nothing is stored.
            switch (viewNode.NodeType)
            {
                case NodeTypes.LoggingSystemCategory:
                    {
                        this.CategoryHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                    }
                case NodeTypes.LoggingSystemConfiguration:
                    {
                        this.LoggingConfigurationHelper.SetParameterFromView(viewNode, editorTable);
                        break;
                    }
            }
        }

        /// <summary>
        /// Gets SubGroup of a viewnode(Root) using a special helper depending on the view types; 
        /// </summary>
        /// <param name="viewNode">ViewNode for which the SubGroups are requested</param>
        /// <returns>the requested (wanted) SubGroups of the viewnode as an EditorTable</returns>
        public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode == null)
            {
                return null;
            }

            switch (viewNode.NodeType)
            {
                // Subgroups (the category list) are served only for the categories node.
                case NodeTypes.LoggingSystemCategories:
                {
                    return CategoryHelper.GetGroupsForView(viewNode);
                }
                    
            }
            return null;
        }

        /// <summary>
        /// Sets the SubGroup from the given edittable
        /// </summary>
        /// <param name="viewNode">ViewNode for which the Parameters are requested</param>
        /// <param name="editorTable">the editortable with the new values</param>
        public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode == null)
            {
                return;
            }

            if (viewNode.NodeType == NodeTypes.LoggingSystemCategories)
            {
                this.CategoryHelper.SetGroupsFromView(viewNode, editorTable);
            }
        }

        /// <summary>
        /// Gets Item of a viewnode(Category) using a special helper depending on the view types; 
        /// </summary>
        /// <param name="viewNode">ViewNode for which the Items are requested</param>
        /// <returns>the requested (wanted) Items of the viewnode as an EditorTable</returns>
        public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
        {
            if (viewNode == null)
            {
                return null;
            }

            // Items are the event entries of a single category node.
            if (viewNode.NodeType == NodeTypes.LoggingSystemCategory)
            {
                return this.EventHelper.GetItemsForView(viewNode);
            }

            return null;
        }

        /// <summary>
        /// Sets the Items from the given edittable
        /// </summary>
        /// <param name="viewNode">ViewNode for which the Items are requested</param>
        /// <param name="editorTable">the editortable with the new values</param>
        public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
        {
            if (viewNode == null)
            {
                return;
            }

            // Saving items is accepted only for category nodes; all other types are ignored.
            if (viewNode.NodeType == NodeTypes.LoggingSystemCategory)
            {
                this.EventHelper.SetItemsFromView(viewNode, editorTable);
            }
        }
        #endregion Methods
    }
}
