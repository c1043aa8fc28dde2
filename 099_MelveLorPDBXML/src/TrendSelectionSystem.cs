/*
 * Builds a hidden trend-selection tree from the project XML, with one child node under the root
 * for each Archive element. For a selected archive node, it loads that archive's trends into a
 * table that keeps only the Name and UniqueDataRow columns, for selecting and adding entries.
 * InitializeGroups creates the nodes and stores each archive's name as a parameter, which
 * GetElements later reads to locate that archive. Adding nodes, removing nodes and writing
 * parameters or elements back do nothing here.
 */
using System;
using System.Collections;
using System.Xml.XPath;

using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB.XML
{
	#region TrendSelectionSystem
	internal class TrendSelectionSystem : SystemBase, ISystem
	{
		#region Fields

		private const string ROOTNODE_KEY = "MainTrendSelection";

		private DBConnectXML _dbConnect;
		/// <summary>
		/// Counter that makes node keys distinct; it is never reset, so a second InitializeGroups
		/// call over two archives produces ArchiveSelection2 and ArchiveSelection3.
		/// </summary>
		private int _archiveID;
		#endregion

		#region Properties
		public override SystemTypes SystemType
		{
			get { return SystemTypes.TrendSelection; }
		}

		public override bool IsVisible
		{
			get { return false; }
		}
		#endregion

		#region Construction
		public TrendSelectionSystem(DBConnectXML dbConnect)
		{
			_dbConnect = dbConnect;
			_resTexts = new ResourceHelper("Resources.Trend", _dbConnect.ProjectInfo.LCID);
			_systemRoot = new RootNode(SystemType, "TrendSelectionSystem", ROOTNODE_KEY);
		}
		#endregion

		#region Public Methods
		//Create Groups of one system
		public override void InitializeGroups()
		{
			if (_systemRoot != null)
			{
				// Clearing both lists and then re-adding the root keeps the root itself as the
				// first flat entry after each rebuild.
				_systemRoot.FlatNodes.Clear();
				_systemRoot.Children.Clear();
				_systemRoot.FlatNodes.Add(_systemRoot);
			}

			XPathNavigator xpathAN_Archives = _dbConnect.ProjectDB.CreateNavigator().SelectSingleNode("/child::MelveLorProjectFile/child::ArchiveSystem/child::Archives", _dbConnect.NamespaceManager);
			if (xpathAN_Archives != null)
			{
				XPathNodeIterator nodes = xpathAN_Archives.SelectChildren("Archive", _dbConnect.NameSpace);
				while (nodes.MoveNext())
				{
					string name = nodes.Current.GetAttribute("Name", "");
					string key = "ArchiveSelection" + _archiveID++;
					var n = new Node(this.SystemType, NodeTypes.TrendArchiveSelection, name, key, ROOTNODE_KEY);
					n.Symbol = "icoTrendEditor";
					n.Functions = EditFunctions.Edit;
					// GetElements reads this stored name to find the matching Archive element
					// again.
					n.DBParameters.Add("Name", new DBParameter(nodes.Current.GetAttribute("Name", "")));
					_systemRoot.AddSubNode(n);
				}
			}
			_initialized = true;
		}

		//Create a new Parameter-Node in Group
		public override Node AddNode(string parentkey)
		{
			return null;
		}

		//Remove Element from Node
		public override bool RemoveNode(string key)
		{
			return false;
		}
		#endregion

		#region Abstract Methods
		protected override EditorTable GetParameter(Node node)
		{
			return null;
		}
		protected override void SetParameter(Node node, EditorTable parameter)
		{
		}

		protected override EditorTable GetSubGroups(Node node)
		{
			switch (node.NodeType)
			{
				case NodeTypes.ParameterType:
					break;
			}
			return null;
		}

		protected override void SetSubGroups(Node node, EditorTable groups)
		{
			if (groups != null)
			{
				switch (node.NodeType)
				{
					case NodeTypes.ParameterType:
						break;
				}
			}
		}

		private ConfigurationDictionary GetElementsConfiguration(Node node)
		{
			var dic = new ConfigurationDictionary(_resTexts);
			switch (node.NodeType)
			{
				case NodeTypes.RootNode:
					break;
				case NodeTypes.TrendArchiveSelection:
					dic.AddVisibleConfigurationEntry("Name",				FieldType.DatapointElements,	"Trend.Column.Name");
					dic.AddInvisibleConfigurationEntry("UniqueDataRow");
					break;
			}
			return dic;
		}

		protected override EditorTable GetElements(Node node)
		{
			EditorTable elementsTable = null;
			switch (node.NodeType)
			{
				case NodeTypes.RootNode:
					break;
				case NodeTypes.TrendArchiveSelection:
				{
					var fieldTypes = new Hashtable();
					fieldTypes.Add("On", typeof(bool));
					// The name is passed through ToXPathLiteral, so archive names containing quote
					// characters still form a valid predicate.
					string path = "/child::MelveLorProjectFile/child::ArchiveSystem/child::Archives/child::Archive[@Name=" + ToXPathLiteral(Convert.ToString(node.DBParameters["Name"].Value)) + "]/child::Trends/child::Trend";
					elementsTable = _dbConnect.GetFilledEditorTableFromXPath("Trend", path, fieldTypes);
					// If the archive holds two trends with the same name, setting Unique here
					// fails and the column is left without the constraint.
					try
					{
						elementsTable.Columns["Name"].Unique = true;
					}
					catch (ArgumentException)
					{
					}
					catch (System.Data.DataException)
					{
					}
					// Walking backwards means RemoveAt never shifts a column that has not been
					// checked yet. The two columns kept match the entries in
					// GetElementsConfiguration.
					for (int i = elementsTable.Columns.Count-1; i >= 0; i--)
					{
						if ((elementsTable.Columns[i].ColumnName != "Name") &&
							(elementsTable.Columns[i].ColumnName != "UniqueDataRow"))
						{
							elementsTable.Columns.RemoveAt(i);
						}
					}
					elementsTable.Configuration = GetElementsConfiguration(node);
					elementsTable.Functions = EditFunctions.Select | EditFunctions.New;
				}
				break;
			}
			return elementsTable;
		}

		protected override void SetElements(Node node, EditorTable elements)
		{
			switch (node.NodeType)
			{
				case NodeTypes.RootNode:
					break;
				case NodeTypes.TrendArchiveSelection:
					break;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// XPath 1.0 string literals have no escape character. The method therefore uses single
		/// quotes when the value contains none, otherwise double quotes, and otherwise splits the
		/// value with concat. For example, O'Brien "x" becomes concat('O',"'",'Brien "x"'), and
		/// null becomes ''.
		/// </summary>
		private static string ToXPathLiteral(string value)
		{
			if (value == null)
				value = "";
			if (value.IndexOf('\'') < 0)
				return "'" + value + "'";
			if (value.IndexOf('"') < 0)
				return "\"" + value + "\"";
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}
		#endregion

	}
	#endregion
}
