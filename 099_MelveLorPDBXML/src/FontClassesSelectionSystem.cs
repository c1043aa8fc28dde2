using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.PDB.XML;

namespace MelveLor.PDB.XML
{
  /// <summary>
  /// Class FontClassesSelectionSystem is used to set which Font object should be used 
  /// for some classes of texts in language switching system
  /// </summary>
  internal class FontClassesSelectionSystem : SystemBase, ISystem
  {
    #region members

    private const string ROOTNODE_KEY = "MainFontClassesSelection";

    private DBConnectXML _dbConnect;

    private int[] _projectLanguages = new int[0];

    private int _actualLanguage = -1;

    private int _fontClassSelectionID;

    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FontClassesSelectionSystem"/> class.
    /// </summary>
    /// <param name="dbConnect">connection to the XML project database</param>
    public FontClassesSelectionSystem(DBConnectXML dbConnect)
    {
      _dbConnect = dbConnect;

      _resTexts = new ResourceHelper("Resources.Language", _dbConnect.ProjectInfo.LCID);
      _systemRoot = new RootNode(SystemType, "FontClassesSelectionSystem", ROOTNODE_KEY);
    }

    #endregion

    #region members

    /// <summary>
    /// Gets the system type of this instance.
    /// </summary>
    public override SystemTypes SystemType
    {
      get { return SystemTypes.FontClassesSelectionSystem; }
    }

    /// <summary>
    /// Gets/sets a value indicating whether this system is an own nodetree
    /// or accesses different nodetree of another SystemType.
    /// </summary>
    public override bool IsVisible
    {
      get { return false; }
    }

    #endregion

    #region publicMethods

    /// <summary>
    /// Builds the first level sub nodes of the root.
    /// </summary>
    public override void InitializeGroups()
    {
      // Initialize system root
      // FlatNodes, Parent, Children
      if (_systemRoot != null)
      {
        // Unlike the date/time system there is no initialized guard; instead the tree is emptied
        // and rebuilt from the file on every call, and the root is put back as the only flat node.
        _systemRoot.FlatNodes.Clear();
        _systemRoot.Children.Clear();
        _systemRoot.FlatNodes.Add(_systemRoot);
      }

      // Collect the project languages
      List<int> aLCIDProj = new List<int>();

      // Every project language id must be an integer string, or int.Parse throws.
      foreach(string lcid in _dbConnect.LCIDs)
      {
        aLCIDProj.Add(int.Parse(lcid));
      }

      _projectLanguages = aLCIDProj.ToArray();
      // The first project language becomes the shown one; with no languages the list index throws
      // here.
      _actualLanguage = aLCIDProj[0];


      //Add font classes
      string xpath = "/child::MelveLorProjectFile" +
                            "/child::LanguageSwitching" +
                            "/child::FontSystem" +
                            "/child::FontClasses" +
                            "/child::FontClass";


      // One node per FontClass element, labelled by its Name attribute.
      XPathNodeIterator fontClassIterator = _dbConnect.ProjectDB.CreateNavigator().Select(xpath, _dbConnect.NamespaceManager);

      while (fontClassIterator.MoveNext())
      {
        // Keys count up from the field and it is not reset on rebuild, so nodes get new keys each
        // time, e.g. FontClassesSelection0..2, then 3..5 after a second call.
        Node node = new Node(SystemType, NodeTypes.FontClassSelection, fontClassIterator.Current.GetAttribute("Name", ""), "FontClassesSelection"+_fontClassSelectionID++.ToString(), ROOTNODE_KEY);
        node.Symbol = "LanguageFontClass";
        node.Functions = EditFunctions.AllowEditingAndDeletingLines;
        // The class name is kept as a parameter so GetElements can find the FontClass element
        // again.
        node.DBParameters.Add("Name", new DBParameter(fontClassIterator.Current.GetAttribute("Name", "")));
        _systemRoot.AddSubNode(node);
      }

      _initialized = true;
    }

    /// <summary>
    /// Adds node to a parentnode in the element table.
    /// </summary>
    /// <param name="parentkey">key of parentnode</param>
    /// <returns>always null, nodes cannot be added.</returns>
    public override Node AddNode(string parentkey)
    {
      return null;
    }
    /// <summary>
    /// Removes nodes.
    /// </summary>
    /// <param name="key">key of node.</param>
    /// <returns>always false, nodes cannot be removed.</returns>
    public override bool RemoveNode(string key)
    {
      return false;
    }

    #endregion

    #region parameters

    /// <summary>
    /// Gets the DataTable with the parameters of a Root Group
    /// </summary>
    /// <returns>Table of Parameter for a root group.</returns>
    protected override EditorTable GetParameter(Node node)
    {
      EditorTable table = null;

      // Only the root carries parameters: the language list and the chosen language, in a single
      // row.
      if (node.NodeType == NodeTypes.Main)
      {
        table = new EditorTable();
        table.Columns.Add("ProjectLanguages", typeof(int[]));
        table.Columns.Add("ActualLanguage", typeof(int)).DefaultValue = -1;
        DataRow newRow = table.NewRow();
        newRow["ProjectLanguages"] = _projectLanguages;
        newRow["ActualLanguage"] = _actualLanguage;
        table.Rows.Add(newRow);

        table.Configuration = new ConfigurationDictionary(null);
      }

      return table;
    }

    /// <summary>
    /// Sets the parameter.
    /// </summary>
    /// <param name="node">The node to set on.</param>
    /// <param name="parameter">DataTable with Parameters.</param>
    protected override void SetParameter(Node node, EditorTable parameter)
    {
      if ((node != null) && (parameter != null))
      {
        // Only the first row is read; a table without rows throws here.
        DataRow newRow = parameter.Rows[0];

        if (node.NodeType == NodeTypes.Main)
        {
          // Changing ActualLanguage here selects which L-attribute GetElements reads next.
          _projectLanguages = (int[])newRow["ProjectLanguages"];
          _actualLanguage = (int)newRow["ActualLanguage"];
        }
      }
    }

    /// <summary>
    /// Gets the subgroups of a node.
    /// </summary>
    /// <returns>always null, there are no subgroups.</returns>
    protected override EditorTable GetSubGroups(Node node)
    {
      switch (node.NodeType)
      {
        case NodeTypes.FontClassSelection:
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
          case NodeTypes.FontClassSelection:
            break;
        }
      }
    }
    #endregion


    #region groups
    #region SelectedObject
    /// <summary>
    /// Returns the configuration of main table for the selected object in the property grid.
    /// </summary>
    /// <param name="node">The current node.</param>
    /// <returns>ConfigurationDictionary for the main table.</returns>
    private ConfigurationDictionary GetElementsConfiguration(Node node)
    {
      ConfigurationDictionary dict = new ConfigurationDictionary(_resTexts);
      NodeTypes tmpNtype = node.NodeType;

      if (tmpNtype != NodeTypes.Main)
      {
        switch (tmpNtype)
        {
          case NodeTypes.FontClassSelection:
            dict.AddInvisibleConfigurationEntry("UniqueDataRow");
            // The name column stays in place when scrolling sideways.
            dict.AddVisibleConfigurationEntry("Name", FieldType.ReadOnlyText, "Font.Column.Name").FrozenColumnIndex = 1;
            dict.AddVisibleConfigurationEntry("FontName", FieldType.ReadOnlyText, "Font.Column.FontName");
            dict.AddVisibleConfigurationEntry("Size", FieldType.Decimal, "Font.Column.Size");
            dict.AddVisibleConfigurationEntry("Bold", FieldType.CheckBox, "Font.Column.Bold");
            dict.AddVisibleConfigurationEntry("Italic", FieldType.CheckBox, "Font.Column.Italic");
            dict.AddVisibleConfigurationEntry("Underline", FieldType.CheckBox, "Font.Column.Underline");
            dict.AddVisibleConfigurationEntry("Strikethrough", FieldType.CheckBox, "Font.Column.Strikethrough");
            break;
        }
      }
      return dict;
    }
    /// <summary>
    /// Gets the elements.
    /// </summary>
    /// <param name="node"> The actual node.</param>
    /// <returns>DataTable with all elements of selected node.</returns>
    protected override EditorTable GetElements(Node node)
    {
      EditorTable editorTable = null;

      switch (node.NodeType)
      {
        case NodeTypes.FontClassSelection:
          // The class name is quoted by ToXPathLiteral so names with quotes still give a valid
          // query.
          string xpath = "/child::MelveLorProjectFile" +
                    "/child::LanguageSwitching" +
                    "/child::FontSystem" +
                    "/child::FontClasses" +
                    "/child::FontClass" +
                    "[@Name=" + ToXPathLiteral(Convert.ToString(node.DBParameters["Name"].Value)) + "]";

          // The font used by this class for the chosen language sits in an attribute named L plus
          // the language id, e.g. L1031 for 1031. If the class or the attribute is missing, this
          // line throws.
          string fontName = _dbConnect.ProjectDB.SelectSingleNode(xpath, _dbConnect.NamespaceManager).Attributes["L" + _actualLanguage].Value;

          string xpath2 = "/child::MelveLorProjectFile" +
                  "/child::LanguageSwitching" +
                  "/child::FontSystem" +
                  "/child::Fonts" +
                  "/child::Font" +
                  "[@Name=" + ToXPathLiteral(fontName) + "]";

          // These attributes are read as bool columns instead of text.
          Hashtable booleanConvertions = new Hashtable();
          booleanConvertions.Add("Bold", typeof(bool));
          booleanConvertions.Add("Strikeout", typeof(bool));
          booleanConvertions.Add("Underline", typeof(bool));
          booleanConvertions.Add("Italic", typeof(bool));

          editorTable = _dbConnect.GetFilledEditorTableFromXPath("Font", xpath2, booleanConvertions);
          // Font names must be unique within the table; a duplicate row is rejected.
          editorTable.Columns["Name"].Unique = true;
          editorTable.Configuration = GetElementsConfiguration(node);
          editorTable.Functions = EditFunctions.AllowEditingAndDeletingLines | EditFunctions.TemplateAvailable;
          editorTable.TranslationBaseName = "Font.Column";

          // Column names are mapped after configuration and translation base are set.
          XMLHelper.RenameColumns(editorTable, DatabaseTypes.English, DatabaseTypes.German);
          break;
      }
      return editorTable;
    }

    /// <summary>
    /// Set elements.
    /// </summary>
    /// <param name="node"> The actual node.</param>
    /// <param name="elements">DataTable with all elements of selected node.</param>
    protected override void SetElements(Node node, EditorTable elements)
    {
    }

    /// <summary>
    /// Builds an XPath string literal for the given value, also when it contains quotes.
    /// </summary>
    /// <param name="value">The value to quote.</param>
    /// <returns>XPath expression yielding the value.</returns>
    private static string ToXPathLiteral(string value)
    {
      if (value == null)
        return "''";
      // Without apostrophes, single quotes can wrap the value as is.
      if (!value.Contains("'"))
        return "'" + value + "'";
      // Contains apostrophes but no double quotes, so double quotes wrap it.
      if (!value.Contains("\""))
        return "\"" + value + "\"";
      // With both quote kinds present, the value is split at each apostrophe and joined by concat;
      // e.g. a'b"c becomes concat('a',"'",'b"c').
      return "concat('" + value.Replace("'", "',\"'\",'") + "')";
    }
    #endregion
    #endregion
  }
}
