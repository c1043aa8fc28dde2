/*
 * Builds a hidden tree of the alarm groups in the project XML so that they can be picked from.
 * InitializeGroups resets the root's child and flat lists. It then walks the Group elements under
 * AlarmSystem/Groups depth first and creates one AlarmGroups node per group. Each node's parent
 * key is its enclosing group's key, or the root key for top-level groups. Keys come from a counter
 * held in the instance. Node creation and removal, parameters, subgroups and elements return null
 * or false, or do nothing.
 */
using System.Xml.XPath;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.XML
{
  class AlarmGroupsSelectionSystem : SystemBase, ISystem
  {
    private const string ROOTNODE_KEY = "MainAlarmGroupsSelection";
    private DBConnectXML _dbConnect = null;

    /// <summary>
    /// This counter is never reset, so calling InitializeGroups again continues the numbering: if
    /// the first pass produced keys 0 to 2, the next pass starts at AlarmGroupsSelection3.
    /// </summary>
    private int _alarmGroupID = 0;

    public override SystemTypes SystemType { get { return SystemTypes.AlarmGroupsSelectionSystem; } }
    public override bool IsVisible { get { return false; } }

    public AlarmGroupsSelectionSystem(DBConnectXML dbConnect)
    {
      _dbConnect = dbConnect;

      _resTexts = new MelveLor.PDB.Helper.ResourceHelper("Resources.Alarm", _dbConnect.ProjectInfo.LCID);

      _systemRoot = new RootNode(this.SystemType, "AlarmGroupsSelectionSystem", ROOTNODE_KEY);
    }

    public override void InitializeGroups()
    {
      if (_systemRoot != null)
      {
        _systemRoot.FlatNodes.Clear();
        _systemRoot.Children.Clear();
        // The root is re-added after clearing, so the flat list starts with it before any group
        // node is added.
        _systemRoot.FlatNodes.Add(_systemRoot);
      }

      string xPath = "/child::MelveLorProjectFile/child::AlarmSystem/child::Groups";
      XPathNavigator rootNavi = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode(xPath, _dbConnect.NamespaceManager);
      // The recursion calls methods on this navigator, so the AlarmSystem/Groups element must
      // exist.
      GetAlarmGroupsRekursiv(rootNavi, ROOTNODE_KEY);  
    }

    private void GetAlarmGroupsRekursiv(XPathNavigator navigator, string parentKey)
    {
      XPathNodeIterator iterator = navigator.SelectChildren("Group", _dbConnect.NameSpace);
      while (iterator.MoveNext())
      {
        string name = iterator.Current.GetAttribute("Name", "");
        // The counter is read before it is incremented, so the first group gets
        // AlarmGroupsSelection0 and the counter moves to 1.
        string key = "AlarmGroupsSelection" + _alarmGroupID++;
        EditFunctions functions = EditFunctions.AddNewRows;
        Node node = new Node(this.SystemType, NodeTypes.AlarmGroups, name, key, parentKey);
        node.Symbol = "AlarmGroup";
        node.Functions = functions;
        _systemRoot.AddSubNode(node);
        // Nested groups sit in a Groups child of a Group element. MoveToChild moves the iterator's
        // current navigator into that child, and MoveToParent moves it back, so MoveNext continues
        // with the enclosing Group's siblings.
        if (iterator.Current.MoveToChild("Groups", _dbConnect.NameSpace))
        {
          GetAlarmGroupsRekursiv(iterator.Current, key);
          iterator.Current.MoveToParent();
        }
      }
    }

    public override Node AddNode(string parentkey)
    {
      return null;
    }

    public override bool RemoveNode(string key)
    {
      return false;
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
        case NodeTypes.AlarmGroups:
          break;
      }
      return null;
    }

    protected override void SetSubGroups(Node node, EditorTable groups)
    {
      if (groups != null)
      {
        switch ((NodeTypes)node.NodeType)
        {
          case NodeTypes.AlarmGroups:
            break;
        }
      }
    }

    protected override EditorTable GetElements(Node node)
    {
      return null;
    }

    protected override void SetElements(Node node, EditorTable elements)
    {
    }
  }
}
