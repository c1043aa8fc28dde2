/*
 * Serves a hidden, read-only selection list of the alarm class names stored in the project XML.
 * The system has only its root node, because InitializeGroups adds nothing. For an AlarmClasses
 * node, GetElements reads the Class elements under AlarmSystem/Classes into a one-column table and
 * attaches the column configuration and edit functions. Every other node type gets null. Node
 * creation and removal, parameters, subgroups and element writing return null or false, or do
 * nothing.
 */
using System.Data;
using System.Linq;
using System.Xml.XPath;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.XML
{
  class AlarmClassesSelectionSystem : SystemBase, ISystem
  {
    private const string ROOTNODE_KEY = "MainAlarmClassesSelection";

    private DBConnectXML _dbConnect = null;
    public override SystemTypes SystemType { get { return SystemTypes.AlarmClassesSelectionSystem; } }
    public override bool IsVisible { get { return false; } }

    public AlarmClassesSelectionSystem(DBConnectXML dbConnect)
    {
      _dbConnect = dbConnect;

      // The alarm resource texts, chosen by the project's LCID, are later handed to the
      // ConfigurationDictionary built in GetElementsConfiguration.
      _resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.Alarm", _dbConnect.ProjectInfo.LCID);

      _systemRoot = new RootNode(this.SystemType, "AlarmClassesSelectionSystem", ROOTNODE_KEY);
    }

    public override void InitializeGroups()
    {
    }

    public override Node AddNode(string parentkey)
    {
      return null;
    }

    public override bool RemoveNode(string key)
    {
      return false;
    }

    private EditorTable GetAlarmClasses()
    {
      string xPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Classes/child::Class";

      EditorTable tab = new EditorTable();
      tab.Columns.Add("Name", typeof(string));

      // Each matched Class element becomes one row in document order, so three Class elements give
      // three rows; if none match, the table comes back empty rather than null.
      XPathNodeIterator nodeIterator = _dbConnect.ProjectDB.CreateNavigator().Select(xPath, _dbConnect.NamespaceManager);
      while (nodeIterator.MoveNext())
      {
        DataRow row = tab.NewRow();
        // GetAttribute returns an empty string when a Class has no Name attribute, so that class
        // still yields a row.
        row["Name"] = nodeIterator.Current.GetAttribute("Name", "");
        tab.Rows.Add(row);
      }
      // Accepting the loaded rows makes them the unchanged baseline, so they do not count as newly
      // added.
      tab.AcceptChanges();
      return tab;
    }

    protected override EditorTable GetParameter(Node node)
    {
      return null;
    }

    protected override void SetParameter(Node node, EditorTable parameter)
    {
    }

    protected override EditorTable GetSubGroups(Node node)
    {
      switch ((NodeTypes)node.NodeType)
      {
      }
      return null;
    }

    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      if (groups != null)
      {
        switch ((NodeTypes)node.NodeType)
        {
        }
      }
    }

    private ConfigurationDictionary GetElementsConfiguration(Node node)
    {
      var config = new ConfigurationDictionary(_resTexts);
      switch ((NodeTypes)node.NodeType)
      {
        case NodeTypes.AlarmClasses:
          // Name is the only visible column, and its caption is looked up under the resource key
          // MessageClass.Column.Name.
          config.AddVisibleConfigurationEntry("Name", FieldType.String40, "MessageClass.Column.Name");
          config.AddInvisibleConfigurationEntry("UniqueDataRow");
          break;
        default:
          break;
      }
      return config;
    }

    protected override EditorTable GetElements(Node node)
    {
      EditorTable elements = null;
      switch ((NodeTypes)node.NodeType)
      {
        case NodeTypes.AlarmClasses:
          elements = GetAlarmClasses();
          elements.Configuration = GetElementsConfiguration(node);
          elements.Functions = EditFunctions.AddNewRows;

          break;
        default:
          break;
      }
      return elements;
    }

    protected override void SetElements(Node node, EditorTable elements)
    {
    }
  }
}
