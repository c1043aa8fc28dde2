/*
 * Connects the language system's tree nodes and editor tables to the project file's language
 * model. The constructor fetches the project file's LanguageSystem and creates five sub-helpers,
 * one each for languages, text groups, texts, font types and font classes. Each sub-helper
 * receives this instance, so it can reach the shared model, owning system and resource texts
 * through the properties at the end. Initialize builds the fixed configuration nodes, lets the
 * text group helper add its nodes, then asks several other systems to insert their text group view
 * nodes. Every other method dispatches on the node type to the matching sub-helper.
 */
using MelveLor;
using MelveLor.PDB;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;
using MelveLor.Development.Services;

using System.Reflection;

using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Language;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Text;
using RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup;

namespace RaldeRen.PDB.TORTABEX.Systems.Language.Helper
{
	internal class LanguageSystemHelper : IDataConnectNode, IDataConnectParameter, IDataConnectSubGroup, IDataConnectItem
	{
		private LanguageSystem languageSystem;
		private ResourceHelper resTexts;

		private RaldeRen.ProjectFileModel.LanguageSystem newPdbLanguageSystem;

		private RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Language.LanguageHelper languageHelper;
		private RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup.TextGroupHelper textGroupHelper;
		private RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Text.TextHelper textHelper;
		private RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font.FontTypeHelper fontTypeHelper;
		private RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font.FontClassHelper fontClassHelper;

		/// <summary>
		/// The project file system is fetched before the sub-helpers are built, so it is already
		/// set when each of them receives this instance.
		/// </summary>
		public LanguageSystemHelper(LanguageSystem languageSystem, ResourceHelper resTexts)
		{
			this.newPdbLanguageSystem = languageSystem.DBConnect.ProjectFile.GetSystem<RaldeRen.ProjectFileModel.LanguageSystem>();
			this.languageSystem = languageSystem;
			this.resTexts = resTexts;

			languageHelper = new RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Language.LanguageHelper(this);
			textGroupHelper = new RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup.TextGroupHelper(this);
			textHelper = new RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Text.TextHelper(this);
			fontTypeHelper = new RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font.FontTypeHelper(this);
			fontClassHelper = new RaldeRen.PDB.TORTABEX.Systems.Language.Helper.Font.FontClassHelper(this);
		}

		internal RaldeRen.PDB.TORTABEX.Systems.Language.Helper.TextGroup.TextGroupHelper TextGroupHelper
		{
			get { return textGroupHelper; } 
		}

		// Initialization
		public void Initialize()
		{
			Node node;

			// The configuration node hangs under the system root key, and every later fixed node
			// names "LanguageConfiguration" as its parent, so this node must be added first.
			node = new Node(this.languageSystem.SystemType, NodeTypes.LANGUAGE_DEFINITION, resTexts.GetText("DefinitionNode.Configuration"), @"LanguageConfiguration", LanguageSystem.ROOTNODE_KEY);
			node.Symbol = @"LanguageConfiguration";
			this.languageSystem.SystemRoot.AddSubNode(node);

			// The null-conditional chain and the as cast make a missing or non-development project
			// info skip the font nodes instead of throwing.
			IDevelopmentProjectInfo projInfo = this.languageSystem?.DBConnect?.ProjectInfo as IDevelopmentProjectInfo;
			if (projInfo != null && projInfo.UIType == UITypes.WPF)
			{
				// Font and font class nodes are added only for WPF projects of type STANDARD,
				// VISU1 or VISU2. Any other project gets just the definition and languages nodes.
				if ((projInfo.ProjectType == ProjectTypes.STANDARD)
					|| (projInfo.ProjectType == ProjectTypes.VISU1)
					|| (projInfo.ProjectType == ProjectTypes.VISU2))
				{
					node = new Node(this.languageSystem.SystemType, NodeTypes.LANGUAGE_FONTS, resTexts.GetText("DefinitionNode.Fonts"), @"Fonts", @"LanguageConfiguration");
					node.Symbol = @"LanguageFonts closed";
					node.SymbolSelected = @"LanguageFonts open";
					this.languageSystem.SystemRoot.AddSubNode(node);

					node = new Node(this.languageSystem.SystemType, NodeTypes.LANGUAGE_FONTCLASSES, resTexts.GetText("DefinitionNode.FontClasses"), @"FontClasses", @"LanguageConfiguration");
					node.Symbol = @"LanguageFontClasses closed";
					node.SymbolSelected = @"LanguageFontClasses open";
					this.languageSystem.SystemRoot.AddSubNode(node);
				}
			}

			node = new Node(this.languageSystem.SystemType, NodeTypes.LANGUAGE_LANGUAGES, resTexts.GetText("DefinitionNode.Languages"), @"Languages", @"LanguageConfiguration");
			node.Symbol = @"LanguageLanguages closed";
			node.SymbolSelected = @"LanguageLanguages open";
			this.languageSystem.SystemRoot.AddSubNode(node);

			// Hier kommen noch die TextGroups
			textGroupHelper.Initialize(languageSystem.SystemRoot);
			// Wizard projects skip this whole block. For the rest, each system is looked up by its
			// type and, when present and of the expected class, inserts text group view nodes;
			// this happens after textGroupHelper.Initialize has run.
			if (this.LanguageSystem.DBConnect.ProjectInfo.ProjectType != ProjectTypes.WIZARD)
			{
				RaldeRen.PDB.TORTABEX.Systems.DataAccess.DataAccessSystem tgcs = this.LanguageSystem.DBConnect.Systems[SystemTypes.DataAccessSystem] as RaldeRen.PDB.TORTABEX.Systems.DataAccess.DataAccessSystem;
				// The data access system is also skipped for VISU1 projects, a condition the other
				// systems below do not have.
				if ((tgcs != null) && (this.LanguageSystem.DBConnect.ProjectInfo.ProjectType != ProjectTypes.VISU1))
				{
					tgcs.DataAccessSystemHelper.InsertTextGroupViewNodes();
				}
				RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem tgcALs = this.LanguageSystem.DBConnect.Systems[SystemTypes.AlarmSystem] as RaldeRen.PDB.TORTABEX.Systems.Alarm.AlarmSystem;
				if (tgcALs != null)
				{
					tgcALs.AlarmSystemHelper.InsertTextGroupViewNodes();
				}
				RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem tgcSs = this.LanguageSystem.DBConnect.Systems[SystemTypes.SecuritySystem] as RaldeRen.PDB.TORTABEX.Systems.Security.SecuritySystem;
				if (tgcSs != null)
				{
					tgcSs.SecuritySystemHelper.InsertTextGroupViewNodes();
				}
				RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem tgcTs = this.LanguageSystem.DBConnect.Systems[SystemTypes.TrendSystem] as RaldeRen.PDB.TORTABEX.Systems.Trend.TrendSystem;
				if (tgcTs != null)
				{
					tgcTs.TrendSystemHelper.InsertTextGroupViewNodes();
				}
				RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem tgcLs = this.LanguageSystem.DBConnect.Systems[SystemTypes.LoggingSystem] as RaldeRen.PDB.TORTABEX.Systems.Logging.LoggingSystem;
				if (tgcLs != null)
				{
					tgcLs.LoggingSystemHelper.InsertTextGroupViewNodes();
				}
				RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem tgcRs = this.LanguageSystem.DBConnect.Systems[SystemTypes.RecipeSystem] as RaldeRen.PDB.TORTABEX.Systems.Recipe.RecipeSystem;
				if (tgcRs != null)
				{
					tgcRs.RecipeSystemHelper.InsertTextGroupViewNodes();
				}

			}
		}

		// Der Key des ViewNodes unter den der neue Knoten im Baum gesetzt werden soll
		public Node AddNode(string vieNodeParentkey)
		{
			// The parent view node is looked up by key in FlatNodes. Only a text group parent
			// yields a new node; any other node type returns null.
			Node viewNode = this.languageSystem.SystemRoot.FlatNodes[vieNodeParentkey];

			if (viewNode.NodeType == NodeTypes.LANGUAGE_TEXTGROUP)
			{
				return textGroupHelper.CreateNewViewNode(viewNode);
			}
			return null;
		}

		// Der Key des zu löschenden ViewNodes
		public bool RemoveNode(string viewNodeKey)
		{
			// Only text group nodes can be removed. Any other type is logged at information level
			// and reported as not removed by returning false.
			Node viewNode = this.languageSystem.SystemRoot.FlatNodes[viewNodeKey];

			if (viewNode.NodeType == NodeTypes.LANGUAGE_TEXTGROUP)
			{
				return textGroupHelper.RemoveViewNode(viewNode);
			}
			else
			{
				string message = string.Format("LanguageSystem.RemoveNode: Unknown NodeType --> NodeType = {0}", viewNode.NodeType.ToString());
				ErrLog.Log(System.Reflection.MethodBase.GetCurrentMethod(), message, ErrorType.INFORMATION);
				return false;
			}
		}

		/// <summary>
		/// Font, font class, language and definition nodes carry no parameter table. They break out
		/// of the switch and return null, as does any unlisted type or a null node.
		/// </summary>
		public EditorTable GetParameterEditorTableFromProjectFile(Node viewNode)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_FONTS:
					case NodeTypes.LANGUAGE_FONTCLASSES:
					case NodeTypes.LANGUAGE_LANGUAGES:
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_TEXTGROUP:
						return textGroupHelper.GetParameterForView(viewNode);
				}
			}
			return null;
		}

		/// <summary>
		/// Parameters are written back only for text group nodes. For any other node type, or a
		/// null node, the call does nothing.
		/// </summary>
		public void SetParameterEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_FONTS:
					case NodeTypes.LANGUAGE_FONTCLASSES:
					case NodeTypes.LANGUAGE_LANGUAGES:
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_TEXTGROUP:
						textGroupHelper.SetParameterFromView(viewNode, editorTable);
						break;
				}
			}
		}

		/// <summary>
		/// Subgroup tables also exist only for text group nodes. Every other case returns null.
		/// </summary>
		public EditorTable GetSubGroupEditorTableFromProjectFile(Node viewNode)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_FONTS:
					case NodeTypes.LANGUAGE_FONTCLASSES:
					case NodeTypes.LANGUAGE_LANGUAGES:
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_TEXTGROUP:
						return textGroupHelper.GetGroupsForView(viewNode);
				}
			}
			return null;
		}

		/// <summary>
		/// Subgroups are written back only for text group nodes, the same case the getter serves.
		/// </summary>
		public void SetSubGroupEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_FONTS:
					case NodeTypes.LANGUAGE_FONTCLASSES:
					case NodeTypes.LANGUAGE_LANGUAGES:
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_TEXTGROUP:
						textGroupHelper.SetGroupsFromView(viewNode, editorTable);
						break;
				}
			}
		}

		/// <summary>
		/// Items are the one kind of table where every listed node type except the definition node
		/// has a handler. Languages, text group texts, font types and font classes each come from
		/// their own helper.
		/// </summary>
		public EditorTable GetItemEditorTableFromProjectFile(Node viewNode)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_LANGUAGES:
						return languageHelper.GetItemsForView(viewNode);
					case NodeTypes.LANGUAGE_TEXTGROUP:
						return textHelper.GetItemsForView(viewNode);
					case NodeTypes.LANGUAGE_FONTS:
						return fontTypeHelper.GetItemsForView(viewNode);
					case NodeTypes.LANGUAGE_FONTCLASSES:
						return fontClassHelper.GetItemsForView(viewNode);
				}
			}
			return null;
		}

		/// <summary>
		/// This mirrors the item getter: each node type sends the edited table back to the helper
		/// that produced it. The two switches have to stay in step.
		/// </summary>
		public void SetItemEditorTableToProjectFile(Node viewNode, EditorTable editorTable)
		{
			if (viewNode != null)
			{
				switch (viewNode.NodeType)
				{
					case NodeTypes.LANGUAGE_DEFINITION:
						break;
					case NodeTypes.LANGUAGE_LANGUAGES:
						languageHelper.SetItemsFromView(viewNode, editorTable);
						break;
					case NodeTypes.LANGUAGE_TEXTGROUP:
						textHelper.SetItemsFromView(viewNode, editorTable);
						break;
					case NodeTypes.LANGUAGE_FONTS:
						fontTypeHelper.SetItemsFromView(viewNode, editorTable);
						break;
					case NodeTypes.LANGUAGE_FONTCLASSES:
						fontClassHelper.SetItemsFromView(viewNode, editorTable);
						break;
				}				
			}
		}

		/// <summary>
		/// This is the project file's language model, fetched once in the constructor and reached
		/// by the sub-helpers through this property.
		/// </summary>
		public RaldeRen.ProjectFileModel.LanguageSystem NewPdbLanguageSystem
		{
			get { return newPdbLanguageSystem; }
		}

		public LanguageSystem LanguageSystem
		{
			get { return languageSystem; }
		}

		public MelveLor.PDB.Helper.ResourceHelper ResTexts
		{
			get { return resTexts; }
		}
	}
}
