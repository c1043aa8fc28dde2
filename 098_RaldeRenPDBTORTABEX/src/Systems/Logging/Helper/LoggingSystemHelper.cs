using System;
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using MelveLor;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Category;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Configuration;
using RaldeRen.PDB.TORTABEX.Systems.Logging.Helper.Event;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup;
using MelveLor.Development.Services;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper;
using System.Linq;
using System.Reflection;
using Node = MelveLor.PDB.Node;

namespace RaldeRen.PDB.TORTABEX.Systems.Logging.Helper
{
  /// <summary>
  /// Shared state for the logging editor: keeps the project-file logging and language systems and
  /// routes node and table requests to the configuration, category and event helpers.
  /// </summary>
  internal class LoggingSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
  {
    private RaldeRen.ProjectFileModel.LoggingSystem newPdbLoggingSystem;
    private LoggingSystem loggingSystem;
    private RaldeRen.ProjectFileModel.LanguageSystem newPdbLanguageSystem;
    private ResourceHelper resTexts;
    private CategoryHelper categoryHelper;
    private LoggingConfigurationHelper loggingConfigurationHelper;
    private EventItemHelper eventItemHelper;
    private Node viewNodeTextGroupCategories;

    /// <summary>
    /// Names remembered as system categories, used to mark configuration names as system names.
    /// </summary>
    private List<string> CategorySystemNames { get; } = new List<string>();

    /// <summary>
    /// Event names remembered per system category name; a key exists only for a category already in
    /// CategorySystemNames.
    /// </summary>
    private Dictionary<string, List<string>> EventSystemNames { get; } = new Dictionary<string, List<string>>();

    internal LoggingSystemHelper(LoggingSystem loggingSystem, ResourceHelper resTexts)
    {
      this.loggingSystem = loggingSystem;
      this.resTexts = resTexts;

      // Both systems are looked up once here, so later changes in the project file have to go
      // through these same instances.
      this.newPdbLoggingSystem = this.loggingSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LoggingSystem>();
      this.newPdbLanguageSystem = this.loggingSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>();
      this.loggingConfigurationHelper = new LoggingConfigurationHelper(this);
      this.categoryHelper = new CategoryHelper(this);
      this.eventItemHelper = new EventItemHelper(this);
    }

    internal RaldeRen.ProjectFileModel.LanguageSystem NewPdbLanguageSystem
    {
      get { return this.newPdbLanguageSystem; }
    }

    internal RaldeRen.ProjectFileModel.Language DeveloperLanguage
    {
      get { return this.loggingSystem.DBConnect.GetProjectSystemHelper().DeveloperLanguage; }
    }

    internal RaldeRen.ProjectFileModel.LoggingSystem NewPdbLoggingystem
    {
      get { return this.newPdbLoggingSystem; }
    }

    internal RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem LoggingSystem
    {
      get { return this.loggingSystem; }
    }

    internal ResourceHelper ResTexts
    {
      get { return this.resTexts; }
    }

    /// <summary>
    /// Builds the logging branch of the language system tree: a text group node under
    /// "MainLanguage", a categories node below it, then one node per category, nested recursively.
    /// Returns null when no language system helper exists.
    /// </summary>
    internal Node InsertTextGroupViewNodes()
    {
      Node viewNodeTextGroupLoggingSystem = null;
      LanguageSystemHelper languageSystemHelper = this.LoggingSystem.DBConnect.GetLanguageSystemHelper();
      if (languageSystemHelper != null)
      {
        viewNodeTextGroupLoggingSystem = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.LoggingSystem, NodeTypes.LanguageTextGroup, "MainLanguage", this.newPdbLoggingSystem.GetHierarchicalItemKey(), this.newPdbLoggingSystem.GetHierarchicalItemKey(), languageSystemHelper.ResTexts.GetText("MainGroup.LoggingSystem"), EditFunctions.None, 500, "LanguageLogging", "LanguageLogging");
        languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(viewNodeTextGroupLoggingSystem);

        // The categories node is kept because AddCategoryTextNode hangs top-level categories under
        // it.
        this.viewNodeTextGroupCategories = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.LoggingSystem, NodeTypes.RootNode, viewNodeTextGroupLoggingSystem.Key, this.newPdbLoggingSystem.Categories.ToString(), this.newPdbLoggingSystem.Categories.ToString(), this.resTexts.GetText("DefinitionNode.Categories"), EditFunctions.None, 0, "LanguageLogging", "LanguageLogging");
        languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(this.viewNodeTextGroupCategories);

        this.AddCategoryTextNodes(null, this.newPdbLoggingSystem.Categories);
      }

      return viewNodeTextGroupLoggingSystem;
    }

    internal List<LocalizedSystemTextInfo> GetTextDefinitions(Node viewNode)
    {
      List<LocalizedSystemTextInfo> localizedSystemTextInfos = new List<LocalizedSystemTextInfo>();

      // Only category nodes produce texts; any other node type returns an empty list.
      if ((NodeTypes)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "NodeType") == NodeTypes.LoggingCategory)
      {
        string hierarchicalItemKey = (string)GlobalFunctions.GetDBParameterFromViewNode(viewNode, "HierarchicalItemKey");
        // A key that does not resolve to a category also gives an empty list.
        if (this.newPdbLoggingSystem.Parent.GetHierarchicalItem(hierarchicalItemKey) is RaldeRen.ProjectFileModel.Category definition)
        {
          // Get name text out of target language.
          localizedSystemTextInfos.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, definition.LocalizableName, true), definition.AttachedParameters));
          foreach (EventItem eventItem in definition.Events)
          {
            // Get name text out of target language.
            localizedSystemTextInfos.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, eventItem.LocalizableName, true), eventItem.AttachedParameters));

            // Get text out of target language.
            localizedSystemTextInfos.Add(new LocalizedSystemTextInfo(GlobalFunctions.GetLocalizedTextObject(this.DeveloperLanguage, eventItem.LocalizableText, true), eventItem.AttachedParameters));
          }
        }
      }

      return localizedSystemTextInfos;
    }

    /// <summary>
    /// Adds a language tree node for one category. A null parent places it under the categories
    /// node, which requires InsertTextGroupViewNodes to have run first.
    /// </summary>
    internal Node AddCategoryTextNode(RaldeRen.ProjectFileModel.Category categoryParent, RaldeRen.ProjectFileModel.Category category, bool withEvent = false)
    {
      Node viewNodeLoggingCategory = null;
      LanguageSystemHelper languageSystemHelper = this.LoggingSystem.DBConnect.GetLanguageSystemHelper();
      if (languageSystemHelper != null)
      {
        // System categories get their fixed order numbers 100 to 105; all others get 1000, so
        // system categories sort first.
        int systemCategoryOrderNumber = this.IsSystemCategory(category) ? this.GetSystemCategoryOrderNumber(category) : 1000;

        var parentNode = this.viewNodeTextGroupCategories;
        if (categoryParent != null)
        {
          parentNode = GlobalFunctions.FindViewNodeByHierarchicalItemKey(this.viewNodeTextGroupCategories, categoryParent.GetHierarchicalItemKey());
        }

        viewNodeLoggingCategory = languageSystemHelper.TextGroupHelper.groupDefinitionHelper.CreateSystemNewViewNode(SystemTypes.LoggingSystem, NodeTypes.LoggingCategory, parentNode.Key, category.GetHierarchicalItemKey(), category.Name, category.Name, EditFunctions.None, systemCategoryOrderNumber, "LanguageLogging", "LanguageLogging");
        languageSystemHelper.LanguageSystem.SystemRoot.AddSubNode(viewNodeLoggingCategory);
        // Only with withEvent is the node-added event raised, which also updates the project file;
        // the bulk build in AddCategoryTextNodes passes false.
        if (withEvent)
        {
          // Call the event. It updates automatically the ProjectFile, too.
          languageSystemHelper.LanguageSystem.OnAfterNodeAdded(new NodeEventArgs(SystemTypes.LanguageSystem, viewNodeLoggingCategory.Key));
        }
      }

      return viewNodeLoggingCategory;
    }

    internal void RemoveCategoryTextNode(RaldeRen.ProjectFileModel.Category category)
    {
      LanguageSystemHelper languageSystemHelper = this.LoggingSystem.DBConnect.GetLanguageSystemHelper();
      if (languageSystemHelper != null)
        languageSystemHelper.TextGroupHelper.groupDefinitionHelper.RemoveSystemViewNode(category.GetHierarchicalItemKey());
    }

    internal bool IsSystemCategory(RaldeRen.ProjectFileModel.Category definition)
    {
      // A category counts as a system category exactly when its name is in the fixed list below;
      // null is never one.
      return this.GetSystemCategoryOrderNumber(definition) > -1;
    }

    internal int GetSystemCategoryOrderNumber(RaldeRen.ProjectFileModel.Category definition)
    {
      if (definition == null)
      {
        return -1;
      }

      return this.GetSystemCategoryOrderNumber(definition.Name);
    }

    internal bool CheckIsSystemCategoryNode(Node viewNode)
    {
      // A node with no parameters or without the "IsSystemCategory" parameter is treated as a
      // system category; DBNull counts as false.
      if (viewNode.DBParameters.Count == 0 || !viewNode.DBParameters.Contains("IsSystemCategory"))
        return true;
      return viewNode.DBParameters["IsSystemCategory"].Value != DBNull.Value && (bool)viewNode.DBParameters["IsSystemCategory"].Value;
    }

    internal int GetSystemCategoryOrderNumber(string categoryName)
    {
      // Fixed names and order numbers of system categories; any other name returns -1.
      switch (categoryName)
      {
        case "ProjectServer": return 100;
        case "Variables": return 101;
        case "UserAdministration": return 102;
        case "UserGroupChanged": return 103;
        case "UserChanged": return 104;
        case "RightChanged": return 105;
        default: return -1;
      }
    }

    internal void MemorySystemCategory(string categoryName)
    {
      // While QuadatoFlag is set, no system names are remembered or handed on to configurations.
      if (this.LoggingSystem.DBConnect.QuadatoFlag)
      {
        return;
      }

      // Duplicates are ignored, so each name is kept once.
      if (this.CategorySystemNames != null && !this.CategorySystemNames.Contains(categoryName))
      {
        this.CategorySystemNames.Add(categoryName);
      }
    }

    internal void AddCategorySystemNamesToConfiguration(ConfigurationDictionary configurationDictionary)
    {
      if (this.LoggingSystem.DBConnect.QuadatoFlag)
      {
        return;
      }

      if (configurationDictionary != null)
      {
        foreach (var system in this.CategorySystemNames)
        {
          configurationDictionary["Name"].AddSystemName(system);
        }
      }
    }

    internal void MemorySystemEvent(string categoryName, string eventName)
    {
      if (this.LoggingSystem.DBConnect.QuadatoFlag)
      {
        return;
      }

      // Events are remembered only for a category already remembered as system category; otherwise
      // the call does nothing.
      if (this.CategorySystemNames.Contains(categoryName))
      {
        List<string> events;
        if (this.EventSystemNames.ContainsKey(categoryName))
        {
          events = this.EventSystemNames[categoryName];
          if (events != null && !events.Contains(eventName))
          {
            events.Add(eventName);
          }

          return;
        }

        events = new List<string>();
        this.EventSystemNames.Add(categoryName, events);
        events.Add(eventName);
      }
    }

    internal void AddEventSystemNamesToConfiguration(Node node, ConfigurationDictionary configurationDictionary)
    {
      if (this.LoggingSystem.DBConnect.QuadatoFlag)
      {
        return;
      }

      if (configurationDictionary != null)
      {
        if (node.NodeType == NodeTypes.LoggingCategory)
        {
          // Remembered events are looked up by the node's display text, so this only matches while
          // the node text equals the category name.
          if (this.EventSystemNames.ContainsKey(node.Text))
          {
            foreach (var events in this.EventSystemNames[node.Text])
            {
              configurationDictionary["Name"].AddSystemName(events);
            }
          }
        }

      }
    }
    #region private

    private void AddCategoryTextNodes(RaldeRen.ProjectFileModel.Category categoryParent, CategoryCollection categories)
    {
      foreach (var loggingCategory in categories)
      {
        // Call a function to creates a new view node
        this.AddCategoryTextNode(categoryParent, loggingCategory, false);
        // Recurses into subcategories after the parent node exists, since children find their
        // parent node by its key.
        if (loggingCategory.Categories != null && loggingCategory.Categories.Count > 0)
        {
          this.AddCategoryTextNodes(loggingCategory, loggingCategory.Categories);
        }
      }
    }

    #endregion

    #region IDataConnectNode Members

    /// <summary>
    /// Initializes the node section of this instance.
    /// </summary>
    public void Initialize()
    {
      // Logging configurations elements
      this.loggingConfigurationHelper.Initialize(this.loggingSystem.SystemRoot);

      // Logging categories with their events
      // Create the node
      Node node = new Node(this.loggingSystem.SystemType, NodeTypes.RootNode, this.ResTexts.GetText("DefinitionNode.Categories"), "Categories", "MainLogging");
      node.Symbol = "LoggingCategories closed";
      node.SymbolSelected = "LoggingCategories open";

      // Do not load dynamically.
      node.Functions = EditFunctions.DoNotLoadDynamically;

      // Insert the node
      this.loggingSystem.SystemRoot.AddSubNode(node);

      this.categoryHelper.Initialize(node);
    }


    /// <summary>
    /// Adds a node for logging categories or events.
    /// </summary>
    /// <param name="viewNodeParentkey"></param>
    /// <returns></returns>
    /// <remarks>
    /// The new node with the required database parameters is returned by LoggingSystemHelper.
    /// </remarks>
    public Node AddNode(string viewNodeParentkey)
    {
      // The indexer is used directly, so the key must be an existing node; only the root and
      // category nodes accept new categories, others return null.
      Node viewParentNode = this.loggingSystem.SystemRoot.FlatNodes[viewNodeParentkey];
      switch (viewParentNode.NodeType)
      {
        case NodeTypes.RootNode:
        case NodeTypes.LoggingCategory:
          return this.categoryHelper.CreateNewViewNode(viewParentNode);
        default:
          return null;
      }
    }


    /// <summary>
    /// Removes node and descendant nodes from the RaldeRen.PDB.TORTABEX.Logging system tree view and from the program-internal data storage.
    /// </summary>
    /// <param name="viewNodeKey"></param>
    /// <returns></returns>
    /// <remarks>
    /// The node is removed in the tree view and in the internal data storage.
    /// </remarks>
    public bool RemoveNode(string viewNodeKey)
    {
      // get node by its key
      Node viewNode = this.loggingSystem.SystemRoot.FlatNodes[viewNodeKey];
      // Only category nodes can be removed; other types are logged as information and return
      // false.
      if (viewNode.NodeType == NodeTypes.LoggingCategory)
      {
        return this.categoryHelper.RemoveViewNode(viewNode);
      }
      else
      {
        string errorMessage = string.Format("LoggingSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
        ErrLog.Log(MethodBase.GetCurrentMethod(), errorMessage, ErrorType.Information);
      }

      return false;
    }
    #endregion

    #region IDataConnectParameter Members

    /// <summary>
    /// Fills an editor table with the parameter belonging to the specified node and returns it.
    /// </summary>
    /// <param name="viewNode">Node whose parameter are to be displayed.</param>
    /// <returns>Returns an editor table with the required content.</returns>
    /// <remarks>
    /// Here content of the editor table is read from project file.
    /// The work is done by helpers per sub group (configuration and category).
    /// </remarks>
    public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
    {
      if (viewNode != null)
      {
        // Node types other than category and configuration have no parameter table and return
        // null.
        switch (viewNode.NodeType)
        {
          case NodeTypes.LoggingCategory:
            return this.categoryHelper.GetParameterForView(viewNode);
          case NodeTypes.LoggingConfiguration:
            return this.loggingConfigurationHelper.GetParameterForView(viewNode);
        }
      }
      return null;
    }

    /// <summary>
    /// Writes the parameter data under the specified node to the project file and into the database table.
    /// </summary>
    /// <param name="viewNode">Node whose parameters are to be saved.</param>
    /// <param name="editorTable">Parameter editor table.</param>
    /// <remarks>
    /// Here content of the editor table is written to the project file.
    /// The work is done by helpers per sub group (configuration and category).
    /// </remarks>
    public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode != null)
      {
        switch (viewNode.NodeType)
        {
          case NodeTypes.LoggingCategory:
            this.categoryHelper.SetParameterFromView(viewNode, editorTable);
            break;
          case NodeTypes.LoggingConfiguration:
            this.loggingConfigurationHelper.SetParameterFromView(viewNode, editorTable);
            break;
        }
      }
    }
    #endregion

    #region IDataConnectSubGroup Members

    public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
    {
      if (viewNode != null)
      {
        switch (viewNode.NodeType)
        {
          case NodeTypes.RootNode:
          case NodeTypes.LoggingCategory:
            return this.categoryHelper.GetGroupsForView(viewNode);
        }
      }
      return null;
    }

    public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode != null)
      {
        switch (viewNode.NodeType)
        {
          case NodeTypes.RootNode:
          case NodeTypes.LoggingCategory:
            this.categoryHelper.SetGroupsFromView(viewNode, editorTable);
            break;
        }
      }
    }
    #endregion
    #region IDataConnectItem Members

    /// <summary>
    /// Fills the item editor table with the items that belong to the asked node and returns it.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <returns></returns>
    /// <remarks>
    /// Here content of the editor table is read from project file.
    /// The work is done by helpers per sub group (within category).
    /// </remarks>
    public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
    {
      // Event items exist only under category nodes; other nodes return null and their tables are
      // not written.
      if (viewNode != null && viewNode.NodeType == NodeTypes.LoggingCategory)
        return this.eventItemHelper.GetItemsForView(viewNode);

      return null;
    }

    /// <summary>
    /// Writes the item editor table belonging to the node in the project file.
    /// </summary>
    /// <param name="viewNode"></param>
    /// <param name="editorTable"></param>
    /// <remarks>
    /// Here content of the editor table is written to the project file.
    /// The work is done by helpers per sub group (within category).
    /// </remarks>
    public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
    {
      if (viewNode != null && viewNode.NodeType == NodeTypes.LoggingCategory)
        this.eventItemHelper.SetItemsFromView(viewNode, editorTable);
    }
    #endregion

  }
}
