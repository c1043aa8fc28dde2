using System.Collections.Generic;
using System.Data;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
  /// <summary>
  /// Class DateTimeSelectionSystem is used to show the Date and Time Format texts
  /// contained by the language switching system.
  /// </summary>
  internal class DateTimeSelectionSystem : SystemBase, ISystem
  {
    private const string ROOTNODE_KEY = "MainDateTimeSelection";

    private DBConnectXML _dbConnect;

    /// <summary>
    /// Overriden property to get system type of this instance.
    /// </summary>
    public override SystemTypes SystemType
    {
      get { return SystemTypes.DateTimeSelectionSystem; }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this system is an own nodetree
    /// or accesses different nodetree of another SystemType.
    /// </summary>
    public override bool IsVisible
    {
      get { return false; }
    }

    /// <summary>
    /// Contructor with the database connection as a param.
    /// </summary>
    /// <param name="dbConnect">connection to the XML project database</param>
    public DateTimeSelectionSystem(DBConnectXML dbConnect)
    {
      _dbConnect = dbConnect;

      _resTexts = new ResourceHelper("Resources.Language", _dbConnect.ProjectInfo.LCID);
      // RootNode to serve as access point for querying
      _systemRoot = new RootNode(SystemType, "DateTimeSelectionSystem", ROOTNODE_KEY);
    }

    /// <summary>
    /// Builds the first level sub nodes of the root.
    /// </summary>
    public override void InitializeGroups()
    {
      // Guard so that repeated calls do not add the two format nodes to the root a second time.
      if (_initialized)
        return;
      //Date formats
      Node node = new Node(SystemType, NodeTypes.DateFormatsNode, "DateFormats", "DateFormatSelectionNode", ROOTNODE_KEY);
      node.Symbol = "icoLanguageControl";
      node.Functions = EditFunctions.AllowEditingAndDeletingLines;
      _systemRoot.AddSubNode(node);
      //Time formats
      Node node2 = new Node(SystemType, NodeTypes.TimeFormatsNode, "TimeFormats", "TimeFormatSelectionNode", ROOTNODE_KEY);
      node2.Symbol = "icoLanguageControl";
      node2.Functions = EditFunctions.AllowEditingAndDeletingLines;
      _systemRoot.AddSubNode(node2);

      _initialized = true;
    }

    /// <summary>
    /// Adds node to a given parentnode in the element table below the parentnode.
    /// </summary>
    /// <param name="parentkey">key of parentnode</param>
    /// <returns>always null, nodes cannot be added.</returns>
    public override Node AddNode(string parentkey)
    {
      return null;
    }

    /// <summary>
    /// Removes Node from the ProjectExplorer in a system.
    /// </summary>
    /// <param name="key">Key of current node to delete it from projectexplorer.</param>
    /// <returns>always false, nodes cannot be removed.</returns>
    public override bool RemoveNode(string key)
    {
      return false;
    }

    /// <summary>
    /// Gets datatable from form for date formats.
    /// </summary>
    /// <returns> DataTable from form for date formats.</returns>
    private EditorTable GetDateFormats()
    {
      //build xpath
      string xpath = "/child::MelveLorProjectFile" +
                            "/child::LanguageSwitching" +
                            "/child::TextSystem"+
                            "/child::Group[@Name='Components']" +
                            "/child::Groups" +
                            "/child::Group[@Name='Time']" +
                            "/child::Groups" +
                            "/child::Group[@Name='DateFormats']" +
                            "/child::Texts"+
                            "/child::Text";
      
    
      // The same path as one literal; passed as the last argument alongside the concatenated form.
      string xpath2 = @"/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='Components']/child::Groups/child::Group[@Name='Time']/child::Groups/child::Group[@Name='DateFormats']/child::Texts/child::Text";

      // Rows come from the Text elements under the DateFormats group of the Time components; an
      // empty group gives a table with no rows.
      EditorTable dataTable = _dbConnect.GetFilledEditorTableFromXPath("Text", xpath, null, null, xpath2);

      // The columns are taken out of the table as filled, so the shown table has no Descr or
      // Params column.
      dataTable.Columns.Remove("Descr");
      dataTable.Columns.Remove("Params");
      // The Text column is renamed after filling, so later lookups must use LanguageText.
      dataTable.Columns["Text"].ColumnName = "LanguageText";
      return dataTable;
    }
      
    /// <summary>
    /// Gets datatable from form for time formats.
    /// </summary>
    /// <returns> DataTable from form for time formats.</returns>
    private EditorTable GetTimeFormats()
    {
      //build xpath
      string xpath = "/child::MelveLorProjectFile" +
                            "/child::LanguageSwitching" +
                            "/child::TextSystem"+
                            "/child::Group[@Name='Components']" +
                            "/child::Groups" +
                            "/child::Group[@Name='Time']" +
                            "/child::Groups" +
                            "/child::Group[@Name='TimeFormats']" +
                            "/child::Texts"+
                            "/child::Text";

      // Same query as for date formats, but for the TimeFormats group.
      string xpath2 = @"/child::MelveLorProjectFile/child::LanguageSwitching/child::TextSystem/child::Group[@Name='Components']/child::Groups/child::Group[@Name='Time']/child::Groups/child::Group[@Name='TimeFormats']/child::Texts/child::Text";

      // Rows come from the Text elements under the TimeFormats group of the Time components.
      EditorTable dataTable = _dbConnect.GetFilledEditorTableFromXPath("Text", xpath, null, null, xpath2);

      // Same column handling as for the date formats: Descr and Params removed, Text shown as
      // LanguageText.
      dataTable.Columns.Remove("Descr");
      dataTable.Columns.Remove("Params");
      dataTable.Columns["Text"].ColumnName = "LanguageText";
      return dataTable;
    }

    /// <summary>
    /// Gets the DataTable with the parameters of a node.
    /// This system has no parameters.
    /// </summary>
    /// <returns>always null.</returns>
    protected override EditorTable GetParameter(Node node)
    {
      return null;
    }

    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="node">The node to set on.</param>
    /// <param name="parameter">DataTable with Parameters.</param>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
    }

    /// <summary>
    /// Gets the sub groups of an untercategory.
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <returns>always null, there are no subgroups.</returns>
    protected override EditorTable GetSubGroups(Node node)
    {
      // Neither format node has subgroups; every node type yields null.
      switch (node.NodeType)
      {
        case NodeTypes.DateFormatsNode:
          return null;
        case NodeTypes.TimeFormatsNode:
          return null;

      }
      return null;
    }

    /// <summary>
    /// Setter method for subgroups
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <param name="groups">DataTable with subgroups.</param>
    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      if (groups != null)
      {
        switch (node.NodeType)
        {
          case NodeTypes.DateFormatsNode:
            break;
          case NodeTypes.TimeFormatsNode:
            break;
        }
      }
    }

    #region SelectedObject
    /// <summary>
    /// Gets the ConfigurationDictionary for main parameter table.
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <returns>ConfigurationDictionary for main parameter table.</returns>
    private ConfigurationDictionary GetElementsConfiguration(Node node)
    {
      ConfigurationDictionary dict = new ConfigurationDictionary(_resTexts);
      NodeTypes tmpNtype = node.NodeType;

      if (tmpNtype != NodeTypes.Main)
      {
        switch (tmpNtype)
        {
          case NodeTypes.DateFormatsNode:
            // UniqueDataRow stays in the table but is hidden from the grid; no other column gets
            // an entry here.
            dict.AddInvisibleConfigurationEntry("UniqueDataRow");
            break;
          case NodeTypes.TimeFormatsNode:
            dict.AddInvisibleConfigurationEntry("UniqueDataRow");
            break;
        }
      }
      return dict;
    }

    /// <summary>
    /// Gets the elements assigned to the object or the application that manages the properties.
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <returns>DataTable with elements.</returns>
    protected override EditorTable GetElements(Node node)
    {
      EditorTable	tmpTable = null;

      // Only the two format nodes build a table; Main and any other node type give null.
      switch(node.NodeType)
      {
        case NodeTypes.DateFormatsNode:
          tmpTable = GetDateFormats();
          // The configuration is set after the columns are renamed, so it sees the final column
          // names.
          tmpTable.Configuration = GetElementsConfiguration(node);
          tmpTable.Functions = EditFunctions.AllowEditingAndDeletingLines;
          break;
        case NodeTypes.TimeFormatsNode:
          tmpTable = GetTimeFormats();
          tmpTable.Configuration = GetElementsConfiguration(node);
          tmpTable.Functions = EditFunctions.AllowEditingAndDeletingLines;
          break;
        case NodeTypes.Main:
          return null;
      }
      return tmpTable;
    }
    /// <summary>
    /// set elements.
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <param name="elements">DataTable with elements.</param>
    protected override void SetElements(Node node, EditorTable elements)
    {
    }
    #endregion
  }
}
